/*
 * Holds one shared page index, currentPage, which starts at 0.
 */
using UnityEngine;

public class CollectionsCommonParams : MonoBehaviour
{
    public int currentPage;
}
