using UnityEngine;

// Marks a tyre position: front right, front left, rear right, rear left.
public class MenuTyre : MonoBehaviour
{
}
