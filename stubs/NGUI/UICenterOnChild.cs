// Stand-in for NGUI's UICenterOnChild (NGUI is not available here): the game only keeps references to it and calls nothing.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
}
