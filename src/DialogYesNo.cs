/*
 * An empty component that only marks a GameObject and holds no behaviour.
 */
using UnityEngine;

public class DialogYesNo : MonoBehaviour
{
}
