/*
 * Shows a crash-mode level button's lock image when the level number in the object's name is above
 * Garage.unlockedCrash. Example: with unlockedCrash at 3, the button named 4 is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockCrash : MonoBehaviour
{
    private Image lockObject;

    private void Start()
    {
        // The second Image found, inactive ones included, is the lock.
        lockObject = gameObject.GetComponentsInChildren<Image>(true)[1];

        int i = int.Parse(gameObject.transform.name);

        if (i <= Garage.instance.unlockedCrash)
        {
            lockObject.gameObject.SetActive(false);
        }
        else
        {
            lockObject.gameObject.SetActive(true);
        }
    }
}
