/*
 * In Awake, picks one of the assigned meshes at random and sets it as the shared mesh.
 */
using UnityEngine;

public class Quicksand : MonoBehaviour
{
    [SerializeField]
    Mesh[] sandBlocks;
	void Awake()
    {
        GetComponent<MeshFilter>().sharedMesh = sandBlocks[Random.Range(0, sandBlocks.Length)];
    }
}
