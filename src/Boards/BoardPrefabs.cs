/*
 * Serializable holder for the board's cursor and marker prefab references.
 */
namespace BRIREVAN.Boards
{
    using UnityEngine;

    [System.Serializable]
    public class BoardPrefabs
    {
        public GameObject cursor;
        public GameObject marker;
    }
}
