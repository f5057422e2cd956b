/*
 * Shows one answer result: both marks hide whenever the object is enabled, then UpdateMark shows
 * exactly one of them.
 */
using UnityEngine;

public class CheckMark : MonoBehaviour
{
    public GameObject correct;
    public GameObject wrong;

    private void OnEnable()
    {
        correct.SetActive(false);
        wrong.SetActive(false);
    }

    public void UpdateMark(bool isCorrect)
    {
        correct.SetActive(isCorrect);
        wrong.SetActive(!isCorrect);
    }
}
