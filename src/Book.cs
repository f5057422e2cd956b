/*
 * On interaction, opens a random calculator quest, hides the book, and shows it again after a
 * whole number of seconds from reactiveMin to reactiveMax minus one.
 */
using ZALVALIX;
using UnityEngine;

public class Book : MonoBehaviour, IInteractable
{
    public int reactiveMin = 10;
    public int reactiveMax = 30;

    public void Interactive()
    {
        Singleton<Calculator>.instance.OpenQuest();
        gameObject.SetActive(false);
        Delegate.Schedule(Singleton<Player>.instance, Random.Range(reactiveMin, reactiveMax), () => gameObject.SetActive(true));
    }
}
