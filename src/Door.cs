/*
 * An interactable door opens by hiding its mesh and disabling its collider. It closes itself again
 * once the player is farther away on the ground plane than the player's interaction distance. The
 * isOpenning flag makes a repeated open or close call do nothing.
 */
using ZALVALIX;
using UnityEngine;

public class Door : MonoBehaviour, IInteractable
{
    private MeshRenderer meshRenderer;

    private Collider Collider;

    private float start;

    private void Start()
    {
        start = transform.position.y;
        meshRenderer = GetComponent<MeshRenderer>();
        Collider = GetComponent<Collider>();
    }

    public void Interactive()
    {
        OpenDoor();
    }

    bool isOpenning;

    public void OpenDoor()
    {
        if (isOpenning) return;
        isOpenning = true;

        Collider.enabled = meshRenderer.enabled = false;
    }

    public void CloseDoor()
    {
        if (!isOpenning) return;
        isOpenning = false;
        Collider.enabled = meshRenderer.enabled = true;
    }

    private void Update()
    {
        // Distance ignores height, so only the x and z offsets on the ground count.
        if (isOpenning && Vector3.Distance(Singleton<Player>.instance.transform.position.set(null, 0), transform.position.set(null, 0)) > Singleton<Player>.instance.interactiveDistance)
        {
            CloseDoor();
        }
    }
}
