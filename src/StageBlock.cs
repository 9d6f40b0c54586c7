/*
 * An empty component that marks the root of a stage block on the radish.
 */
using UnityEngine;

public class StageBlock : MonoBehaviour
{
}
