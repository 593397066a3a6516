/*
 * Serializable data for one skin: its id, name and cost, its object and model, a death sound and
 * an image.
 */
using UnityEngine;

[System.Serializable]
public class SkinItem
{
    public int ID;
    public string Name;
    public int Cost;
    public GameObject Skin;
    public Transform Model;
    public AudioClip DeathSound;
    public GameObject SaveImg;

}
