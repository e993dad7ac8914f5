// Stand-in for the Standard Assets image effect BlurEffect: nothing is drawn, so it is only a
// behaviour that the game switches on and off.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
