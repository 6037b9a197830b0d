/*
 * Holds an Enemy on a scene object; subclasses fill eneData in Start.
 */
using UnityEngine;

public class EnemyDataWrapper : MonoBehaviour
{
    public Enemy eneData;
}
