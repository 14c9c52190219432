/*
 * Holds the clips for one terrain type: rolling, grinds, slides, landings, bails and body sounds,
 * for other code to look up; it has no behaviour of its own.
 */
using UnityEngine;


[AddComponentMenu("Audio/Terrain Sounds")]
public class TerrainSounds : MonoBehaviour
{
    public TerrainType terrainType;
    public AudioClip  roll;
    public AudioClip  boardGrind;
    public AudioClip  boardSlide;
    public AudioClip  tailSlide;
    public AudioClip[]  turnSweetener;
    public AudioClip[]  deckLand;
    public AudioClip[]  powerSlide;
    public AudioClip[]  powerSlideLong;
    public AudioClip[] boardBailDeck;
    public AudioClip[] boardBounce;
    public AudioClip[] bodyfallHeavy;
    public AudioClip[] bodyfallLight;
    public AudioClip[] handslap;
}
