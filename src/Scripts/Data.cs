/*
 * Holds inspector-assigned references to UI elements, fonts, sounds, obstacle prefabs and
 * materials, weapons and scenes in one component; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class Data : MonoBehaviour {
	public ButtonsCollection button;
	public ImageCollection image;
	public DesignCollection design;
	public Fonts fonts;
	public SoundCollection sound;
	public Obstacles obstacles;
	public ObstacleTextures obstacleTextures;
	public ObstacleMaterials obstacleMaterials;
	public Other other;
	public LightMaterials lightMaterials;
	public GfxMaterials[] gfxMaterials;
	public GameObject[] coin;
	
	public Weapon[] weapons;
	public GameScene[] scenes;

	
	public virtual void Start () {
		
	}

	public virtual void Update () {

	}
}
