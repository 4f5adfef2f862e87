/*
 * Serializable groups of prefabs, textures, materials and shaders for obstacles, effects, lighting
 * themes and quality levels, filled in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Obstacles {
	public GameObject type01;
	public GameObject type02;
	public GameObject type03;
	public GameObject type04;
	public GameObject type05;
	public GameObject type06;
	public GameObject type07;
	public GameObject type08;
	public GameObject type09;
	public GameObject type10;
	public GameObject type11;
	public GameObject typeTest;
}

[System.Serializable]
public class ObstacleTextures {
	public Texture[] cube;
	public Texture[] triangle;
}

[System.Serializable]
public class ObstacleMaterials {
	public Material cube;
	public Material triangle;
}

[System.Serializable]
public class Other {
	public GameObject cloud;
	public GameObject explosion;
	public GameObject smoke;
}

[System.Serializable]
public class LightMaterials {
	public Material[] themeStorm;
	public Material[] themeChristmas;
	public Material[] themeBlackMetal;
	public Material[] themeWhitePlastic;
	public Material oldSequenceMaterial;
	public Material sequenceMaterial;
}

[System.Serializable]
public class QualityMaterials {
	public Material[] mat;
	public Shader highShader;
	public Shader lowShader;
	public Material tube;
	public Material cube;
	public Material triangle;
}

[System.Serializable]
public class Shaders {
	public Shader tubeHigh;
	public Shader tubeLow;
	public Shader obstacleHigh;
	public Shader obstacleLow;
}

[System.Serializable]
public class Preload {
	public GameObject[] prefab;
	public GameObject[] scnGO;
}
