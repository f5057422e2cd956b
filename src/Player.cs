/*
 * Pressing Q calls TryAction. It finds every collider within interactiveDistance of the player and
 * calls Interactive on each one that has an IInteractable component, so all objects in range react
 * to one press.
 */
using ZALVALIX;
using Sirenix.OdinInspector;
using UnityEngine;


public class Player : Singleton<Player>
{
    public float interactiveDistance = .5f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            TryAction();
        }
    }

    public void TryAction()
    {
        var colliders = Physics.OverlapSphere(transform.position, interactiveDistance);

        if (colliders != null && colliders.Length >= 0)
        {
            foreach (var item in colliders)
            {
                var interactive = item.GetComponent<IInteractable>();
                if (interactive == null) continue;
                
                interactive.Interactive();
            }
        }
    }
}
