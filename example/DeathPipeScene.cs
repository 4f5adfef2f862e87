// The host's part of Unity's editor: builds the scene that the game's scripts look up (objects,
// components, references) with blank named placeholder assets, as the editor's scene and prefabs held it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class DeathPipeScene
{
	public const int Points = 165;
	public const float Lap = 166.667f, Spacing = 2, Wall = 2.5f;
	/// <summary>
	/// Looked up once, when the class is first used; every cached material is made with this one
	/// shader.
	/// </summary>
	static readonly Shader shader = Shader.Find("Standard");
	/// <summary>
	/// Maps a material name to a single Material, so each request for the same name gets the same
	/// instance back. Build clears it, so a second build makes fresh materials instead of reusing
	/// the ones from the last scene.
	/// </summary>
	static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

	// Makes an object under parent with its components; set() fills their fields.
	public static GameObject Make(GameObject parent, string name, Type[] components, Action<GameObject> set = null, bool active = true)
	{
		// The components are added as the object is created, so set() can fetch and fill them
		// straight away.
		var go = new GameObject(name, components);
		// Passing false keeps the local transform as it is, so positions that set() writes are
		// relative to the parent, not to the world.
		if (parent) go.transform.SetParent(parent.transform, false);
		// set() runs while the object is still active, as it was created. The active flag is
		// applied only afterwards, so children that set() makes are in place before the object is
		// switched off.
		set?.Invoke(go);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Collects its arguments into an array, so a component list can be written inline.
	/// </summary>
	static Type[] Ts(params Type[] t) => t;
	/// <summary>
	/// Shared component lists for a bare UI node and a bare mesh. This field hides UnityEngine.Mesh
	/// inside the class, which is why the mesh type is spelled out in full elsewhere.
	/// </summary>
	static readonly Type[] UI = { typeof(RectTransform) }, Mesh = { typeof(MeshRenderer) };
	static T C<T>(GameObject go) => go.GetComponent<T>();
	/// <summary>
	/// The cast holds only for objects made with a RectTransform, such as those built from UI or
	/// from lists that name RectTransform.
	/// </summary>
	static RectTransform RT(GameObject go) => (RectTransform)go.transform;
	static Material Mat(string name)
	{
		// The first request for a name creates the material, and later ones return it. For
		// example, "Obstacle" yields one instance that obstacle models, fragments, the gfx entry
		// and every level's light materials all share.
		if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(shader) { name = name };
		return m;
	}
	/// <summary>
	/// Unlike materials, textures are not cached: each call makes a new 1×1 texture.
	/// </summary>
	static Texture Tex(string name) => new Texture2D(1, 1) { name = name };
	/// <summary>
	/// Makes a mono clip at 44100 Hz with seconds × 44100 samples, truncated. For example, 0.5 s
	/// gives 22050 samples and 0.1 s gives 4410.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	/// <summary>
	/// Needs a Renderer already on the object; callers use it only on objects made with a
	/// MeshRenderer.
	/// </summary>
	static void Renderer(GameObject go, string material) => C<Renderer>(go).sharedMaterial = Mat(material);
	/// <summary>
	/// Returns the same object, so Prefab can wrap a Make call directly.
	/// </summary>
	static GameObject Prefab(GameObject go) { PlayerLoop.MakePrefab(go); return go; }

	/// <summary>
	/// The order of steps matters. Smoke comes before explosion, which refers to it. Track comes
	/// before the camera lookup and Weapons. MusicTheme exists before Data looks it up by name. The
	/// HUD3D children exist before the Timer is wired to them.
	/// </summary>
	public static void Build(bool gui)
	{
		materials.Clear();
		// Every Prefab call registers its object with PlayerLoop.MakePrefab and still leaves the
		// object in the scene.
		GameObject smoke = Prefab(Make(null, "Smoke", Ts(typeof(MeshRenderer), typeof(SmokeParticle)), go => Renderer(go, "Smoke")));
		GameObject explosion = Prefab(Make(null, "Explosion", Ts(typeof(MeshRenderer), typeof(AudioSource), typeof(Explosion)), go =>
		{
			Renderer(go, "Explosion");
			C<Explosion>(go).particlePfb = smoke;
		}));
		// The four base obstacles. The arguments are the wall angles of the blocks (degrees about
		// the track's axis), the angles where coins go, and a rotation speed; only Block02 turns,
		// at 25.
		GameObject[] obstacles =
		{
			Obstacle("Block01", new[] { 0f }, new[] { 90f, 180f, 270f }, 0),
			Obstacle("Block02", new[] { 0f, 180f }, new[] { 90f, 270f }, 25),
			Obstacle("Block03", new[] { 0f, 120f, 240f }, new[] { 60f, 180f, 300f }, 0),
			Obstacle("BlockCircle", new[] { 0f, 60f, 120f, 180f, 240f }, new[] { 60f }, 0),
		};
		// The random sequence's further obstacles: fillers, then the wide ones that LevelGenerator leaves room after.
		GameObject[] fillers = { Obstacle("Block04", new[] { 90f }, new[] { 0f, 90f, 180f }, 0), Obstacle("Block05", new[] { 0f, 90f }, new[] { 90f, 180f }, 0),
			Obstacle("Block06", new[] { 45f, 225f }, new[] { 45f, 225f }, 0) };
		// The wide obstacles. Data takes either the first two, or the first and third for one
		// level.
		GameObject[] wide = { Obstacle("BlockWide2", new[] { 0f, 90f, 180f }, new[] { 90f }, 0), Obstacle("BlockWide3", new[] { 0f, 72f, 144f, 216f }, new[] { 72f }, 0),
			Obstacle("BlockWideCircle", new[] { 0f, 45f, 90f, 135f, 180f, 225f, 270f }, new[] { 45f }, 0) };
		// The same Coin setup serves both pickups; only the isCoin flag differs, true for "Coin"
		// and false for "Token".
		GameObject[] coins = { Coin("Coin", true), Coin("Token", false) };
		// Its return value is not kept. Later steps reach its objects by their paths.
		Track();
		// This path must match the names Track gives to the motor, the pivot and the camera.
		GameObject camera = GameObject.Find("Track/Motor/CameraPivot/Main Camera");
		// The weapons hang under the camera, and the rocket prefab gets the explosion prefab.
		Weapon[] weapons = Weapons(camera, explosion);

		Make(null, "Env_Container", Type.EmptyTypes);
		// The filter's cutoff is set to 22000 Hz, and the source loops.
		Make(null, "MusicTheme", Ts(typeof(AudioSource), typeof(AudioLowPassFilter), typeof(Soundtrack)), go =>
		{
			C<AudioSource>(go).loop = true;
			C<AudioLowPassFilter>(go).cutoffFrequency = 22000;
		});
		Make(null, "SoundEffects", Ts(typeof(SoundEffects)), go =>
		{
			var fx = C<SoundEffects>(go);
			// The time-dilation sound lasts 4 s and loops. The two push sounds play once.
			fx.timeDilation = Make(go, "TimeDilation", Ts(typeof(AudioSource)), s => { C<AudioSource>(s).clip = Clip("timeDilation", 4); C<AudioSource>(s).loop = true; }).GetComponent<AudioSource>();
			fx.obPushOut = Make(go, "PushOut", Ts(typeof(AudioSource)), s => C<AudioSource>(s).clip = Clip("pushOut", 1)).GetComponent<AudioSource>();
			fx.obPushIn = Make(go, "PushIn", Ts(typeof(AudioSource)), s => C<AudioSource>(s).clip = Clip("pushIn", 1)).GetComponent<AudioSource>();
		});

		// Menu is built whatever gui is; gui only chooses which menu component runs and which
		// panels start active.
		Menu(gui);
		if (gui)
			Make(null, "MenuBG", Ts(typeof(MenuBG)), bg =>
			{
				// The lambda runs inside Make during this iteration, so it reads the current i.
				// The quads alternate x between -6 and 6 and climb in steps of 3, from (-6, -12,
				// 10) at i = 0 to (-6, 12, 10) at i = 8.
				for (int i = 0; i < 9; i++)
					Make(bg, "Quad" + i, Ts(typeof(MeshRenderer), typeof(MenuBgQuad)), q => { Renderer(q, "MenuBgQuad"); q.transform.localPosition = new Vector3(i % 2 == 0 ? -6 : 6, -12 + 3 * i, 10); });
			});

		Make(null, "Developer", Ts(typeof(RectTransform), typeof(TestRect), typeof(CorTest), typeof(DrawCoinPos), typeof(Test), typeof(TestCrack)));
		// One object holds all the controller components; Data and Timer are filled below.
		Make(null, "GameController", Ts(typeof(Globals), typeof(Data), typeof(Timer), typeof(LevelGenerator), typeof(GameColors),
			typeof(GameController), typeof(GameInfo), typeof(Preloader)), go =>
		{
			var info = C<GameInfo>(go);
			info.techName = "deathpipe";
			info.title = "Death Pipe";
			info.fbID = "YOUR_FACEBOOK_APP_ID";
			var timer = C<Timer>(go);
			// Found by path, so Track must already have run.
			GameObject hud3D = GameObject.Find("Track/Motor/CameraPivot/Main Camera/HUD3D");
			timer.hud3D = hud3D.transform;
			// Each name passed here matches a child made by the name-and-suffix loop in Track. A
			// name with no such child would leave Find returning null and make GetComponent fail.
			TextMesh Tm(string n) => hud3D.transform.Find(n).GetComponent<TextMesh>();
			timer.tmScoreValue = Tm("ScoreValue"); timer.tmScoreValueClone = Tm("ScoreValueClone");
			timer.tmScore = Tm("Score"); timer.tmScoreClone = Tm("ScoreClone");
			timer.tmCoins = Tm("Coins"); timer.tmCoinsClone = Tm("CoinsClone");
			timer.tmTokens = Tm("Tokens"); timer.tmTokensClone = Tm("TokensClone");
			// Runs last, once the prefabs, weapons and MusicTheme it uses all exist.
			Data(C<Data>(go), obstacles, fillers, wide, coins, weapons, explosion, smoke);
		});
	}

	static void Data(Data data, GameObject[] obstacles, GameObject[] fillers, GameObject[] wide, GameObject[] coins, Weapon[] weapons, GameObject explosion, GameObject smoke)
	{
		// The coin array is in the order Coin, Token.
		data.coin = coins;
		data.weapons = weapons;
		data.other.explosion = explosion;
		data.other.smoke = smoke;
		// Cloud is the one prefab made here instead of in Build; it uses the same cached "Cloud"
		// material as the Storm scenery clouds.
		data.other.cloud = Prefab(Make(null, "Cloud", Ts(typeof(MeshRenderer), typeof(Cloud)), go => Renderer(go, "Cloud")));
		data.fonts.normal = new Font("normal");
		data.fonts.semiBold = new Font("semiBold");
		data.sound.crash = Clip("crash", 1.5f);
		data.sound.menuSwoosh = Clip("menuSwoosh", 0.3f);
		data.sound.stormTheme01 = Clip("stormTheme01", 120);
		data.sound.rocketExplosion = Clip("rocketExplosion", 1.2f);
		data.sound.laserExplosion = Clip("laserExplosion", 1.2f);
		// Six entries. Each main comes from the shared cache, so "StormTube" is the same material
		// the track segments use. The high and low materials are new and uncached on every build.
		data.gfxMaterials = new[] { "StormTube", "HexTube", "PlasticTube", "SnowTube", "SoonTube", "Obstacle" }.Select(n => new GfxMaterials
		{
			name = n, main = Mat(n), high = new Material(Shader.Find("HighQuality")) { name = n + "High" },
			low = new Material(Shader.Find("LowQuality")) { name = n + "Low" }
		}).ToArray();
		// The old OnGUI menu's widgets: a blank texture for each of their texture fields.
		foreach (object collection in new object[] { data.button, data.image })
			foreach (var widget in collection.GetType().GetFields())
				foreach (var field in widget.FieldType.GetFields().Where(f => f.FieldType == typeof(Texture)))
					field.SetValue(widget.GetValue(collection), Tex(widget.Name + "." + field.Name));

		// The five arrays below are parallel, indexed by level id 0 to 4.
		string[] names = { "Storm", "Hex", "Plastic", "Snow", "Soon" };
		// The first and the last level have an empty sku.
		string[] skus = { "", "levelhex", "levelplastic", "levelsnow", "" };
		string[] types = { "spiral", "sin360", "sin720", "perlin", "rnd" };
		int[] rndWideFrom = { 5, 6, 5, 7, 5 };	// LevelGenerator skips after the random sequence's obstacles from these indices on
		// Each level's id is its index, which is also the value that LevelSwitcher's levelId array
		// lists.
		data.scenes = names.Select((n, i) =>
		{
			// The skybox material is cached per level name, and it gets a mid-grey, half-alpha
			// tint.
			Material sky = Mat(n + "Skybox");
			sky.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 0.5f));
			// Only level 0 starts unlocked. The "rnd" sequence is the base four, then
			// rndWideFrom[i] − 4 fillers, then the wide ones, so the wide ones start exactly at
			// rndWideFrom[i]. For example, Storm gets 1 filler plus BlockWide2 and BlockWide3 at
			// indices 5 and 6, and Snow gets all 3 fillers with the wide ones from index 7. Soon
			// has no scenery. Plastic has no fog. Fog hue steps by 0.2 per level and density runs
			// 0.01 to 0.05.
			return new GameScene
			{
				name = n, id = i, sku = skus[i], unlocked = i == 0, skybox = sky, tube = Mat(n + "Tube"),
				lightMaterials = new[] { Mat(n + "Light"), Mat("Obstacle") },
				obstacleSequences = types.Select(t => new ObstacleSequence { name = t, type = t, availableObstacles = t != "rnd" ? obstacles :
					obstacles.Concat(fillers.Take(rndWideFrom[i] - obstacles.Length)).Concat(i == 2 ? new[] { wide[0], wide[2] } : wide.Take(2)).ToArray() }).ToArray(),
				envObjects = i < 4 ? Scenery(n) : null,
				soundtrack = Clip(n + "Theme", 120),
				fogEnabled = i != 2, fogColor = Sys.HSV(i / 5f, 0.5f, 0.3f), fogDensity = 0.01f * (i + 1)
			};
		}).ToArray();
		// The scene opens on the first level: its sky, fog and music, as SetGameScene sets them.
		GameScene first = data.scenes[0];
		// Applies level 0's settings directly, so the world matches the first level before any
		// level switch happens.
		RenderSettings.skybox = first.skybox;
		RenderSettings.fog = first.fogEnabled;
		RenderSettings.fogColor = first.fogColor;
		RenderSettings.fogDensity = first.fogDensity;
		// Finds MusicTheme by name, so Build must have made it beforehand.
		GameObject.Find("MusicTheme").GetComponent<AudioSource>().clip = first.soundtrack;
	}

	/// <summary>
	/// Returns one prefab root per level. Names other than the four handled here give an empty
	/// root, but Data calls this only for levels 0 to 3.
	/// </summary>
	static GameObject Scenery(string level)
	{
		// Each branch runs only for its level name; the checks are independent ifs, and at most
		// one matches.
		return Prefab(Make(null, level + "Scenery", Type.EmptyTypes, root =>
		{
			if (level == "Storm")
			{
				for (int i = 0; i < 3; i++)
					Make(root, "Cloud" + i, Ts(typeof(MeshRenderer), typeof(Cloud)), go => { Renderer(go, "Cloud"); go.transform.localPosition = new Vector3(30 * i - 30, 20, 60); });
				Make(root, "Rock", Ts(typeof(MeshRenderer), typeof(ObstacleRotator)), go => { Renderer(go, "Rock"); go.transform.localPosition = new Vector3(0, -15, 0); });
				Make(root, "Lightning", Ts(typeof(MeshRenderer), typeof(AudioSource), typeof(Lightning)), go =>
				{
					Renderer(go, "Lightning");
					// The lightning carries its own 2 s thunder clip.
					C<AudioSource>(go).clip = Clip("thunder", 2);
					C<Lightning>(go).lifeTime = 2;
					C<Lightning>(go).size = 3;
					go.transform.localPosition = new Vector3(0, 40, 80);
				});
			}
			if (level == "Hex")
			{
				Make(root, "Tower", Ts(typeof(MeshFilter), typeof(MeshRenderer), typeof(LODController)), go =>
				{
					Renderer(go, "Tower");
					// The LOD controller gets two empty named meshes to swap between.
					C<LODController>(go).highMesh = new UnityEngine.Mesh { name = "TowerHigh" };
					C<LODController>(go).lowMesh = new UnityEngine.Mesh { name = "TowerLow" };
					go.transform.localPosition = new Vector3(0, 0, 40);
				});
				// The Enemy's drone field points at its "Body" child, not at the Enemy object
				// itself.
				Make(root, "Drone", Ts(typeof(Enemy)), go =>
					C<Enemy>(go).drone = Make(go, "Body", Mesh, b => { Renderer(b, "Drone"); b.transform.localPosition = new Vector3(0, 8, 0); }));
			}
			if (level == "Plastic")
			{
				Make(root, "Glow", Ts(typeof(MeshRenderer), typeof(GlowPlaneController)), go => Renderer(go, "Glow"));
				// oneAxis is set on this billboard; the obstacles' glow leaves it at its default.
				Make(root, "Billboard", Ts(typeof(MeshRenderer), typeof(LookAtCamera)), go => { Renderer(go, "Billboard"); C<LookAtCamera>(go).oneAxis = true; go.transform.localPosition = new Vector3(10, 5, 30); });
				Make(root, "Floor", Ts(typeof(MeshRenderer), typeof(ShadowPlane)), go => Renderer(go, "Floor"));
			}
			if (level == "Snow")
				for (int i = 0; i < 4; i++)
					Make(root, i < 3 ? "Tree" + i : "Ball", Ts(typeof(MeshRenderer), typeof(PineTreeRotator)), go =>
					{
						// For i = 0 to 3 this makes Tree0, Tree1, Tree2 and then Ball, which alone
						// has ball set. They sit at x = -30, -10, 10 and 30.
						Renderer(go, "Pine");
						C<PineTreeRotator>(go).ball = i == 3;
						go.transform.localPosition = new Vector3(20 * i - 30, -10, 50);
					});
		}));
	}

	// An obstacle as the scripts reach into it: colliders on the wall at layer 8, a model that the
	// placer lifts, a cracked model whose fragments are grandchildren of the root.
	static GameObject Obstacle(string name, float[] blocks, float[] coinAngles, float rotationSpeed)
	{
		// Each call makes a new "whoosh" clip for its obstacle.
		return Prefab(Make(null, name, Ts(typeof(AudioSource), typeof(SoundPitcher), typeof(Obstacle), typeof(ObstaclePlacer)), root =>
		{
			C<AudioSource>(root).clip = Clip("whoosh", 0.6f);
			var ob = C<Obstacle>(root);
			// Collision children are built at the start; the cracked group is built inactive and
			// left for the game to swap in.
			GameObject colliders = Make(root, "Colliders", Type.EmptyTypes);
			GameObject model = Make(root, "Model", Ts(typeof(MeshRenderer), typeof(ObstacleSelfIlluminController)), go => Renderer(go, "Obstacle"));
			GameObject cracked = Make(root, "Cracked", Type.EmptyTypes, null, false);
			var fragments = new List<CrackedFragment>();
			for (int i = 0; i < blocks.Length; i++)
			{
				// A rotation about the track axis by the block's angle. It both places and turns
				// the block.
				Quaternion at = Quaternion.Euler(0, 0, blocks[i]);
				Make(colliders, "Block" + i, Ts(typeof(BoxCollider)), go =>
				{
					// Layer 8 is the layer that every weapon's hitLayer mask, 1 << 8 = 256,
					// selects.
					go.layer = 8;
					// Rotates the point (0, -Wall, 0) onto the wall. For example, 0° gives (0,
					// -2.5, 0) and 90° gives (2.5, 0, 0).
					go.transform.localPosition = at * new Vector3(0, -Wall, 0);
					go.transform.localRotation = at;
					// Each block's box is 1.6 wide by 1.2 high; the fragments below tile this same
					// face.
					C<BoxCollider>(go).size = new Vector3(1.6f, 1.2f, 1);
				});
				// 24 fragments or a few more in all: SplitOff ruins the obstacle once fewer than 20 are left
				int per = (24 + blocks.Length - 1) / blocks.Length, cols = per >= 8 ? 4 : 2, rows = (per + cols - 1) / cols;
				// Tracing the integer math: one block gives per 24, a 4×6 grid, 24 fragments. Two
				// blocks give 12 each as 4×3. Three give 8 each as 4×2. BlockCircle's five give
				// per 5 as a 2×3 grid, 30 in all. BlockWideCircle's seven give 4 each as 2×2, 28
				// in all.
				for (int j = 0; j < cols * rows; j++)
					fragments.Add(C<CrackedFragment>(Make(cracked, "Fragment" + i + "_" + j, Ts(typeof(MeshRenderer), typeof(BoxCollider), typeof(CrackedFragment)), go =>
					{
						go.layer = 8;
						Renderer(go, "Obstacle");
						// Centres each cell of the cols × rows grid on the block's 1.6 × 1.2 face.
						// With 4×6, fragment 0 sits at (-0.6, -3.0) and fragment 23 at (0.6, -2.0)
						// before rotation.
						go.transform.localPosition = at * new Vector3((j % cols + 0.5f) * 1.6f / cols - 0.8f, -Wall - 0.6f + (j / cols + 0.5f) * 1.2f / rows, 0);
						go.transform.localRotation = at;
						C<BoxCollider>(go).size = new Vector3(1.6f / cols, 1.2f / rows, 1);
					})));
			}
			ob.colliders = colliders.transform;
			// The sound points are the collider blocks themselves, in the order they were made.
			ob.soundPoints = colliders.transform.Cast<Transform>().ToArray();
			ob.coinAngles = coinAngles;
			ob.rotationSpeed = rotationSpeed;
			ob.normalModel = new[] { model };
			ob.crackedModel = new[] { cracked };
			ob.fragments = fragments.ToArray();
			// The projector is built with its own shadow material; the glow plane beside it is not
			// referenced by any field.
			ob.projector = Make(root, "Projector", Ts(typeof(MeshRenderer), typeof(ShadowProjector)), go => Renderer(go, "Shadow"));
			Make(root, "Glow", Ts(typeof(MeshRenderer), typeof(GlowPlaneController), typeof(LookAtCamera)), go => Renderer(go, "Glow"));
			Make(root, "PushOut", Ts(typeof(AudioSource), typeof(ObstaclePushOutEffect)), go =>
			{
				C<ObstaclePushOutEffect>(go).clipOut = Clip("pushOut", 1);
				C<ObstaclePushOutEffect>(go).clipIn = Clip("pushIn", 1);
				// The push-out effect starts in its "out" state as the prefab is made.
				C<ObstaclePushOutEffect>(go).SetStateOut(true);
			});
			// The placer gets the model's transform and the obstacle component that was filled
			// above.
			var placer = C<ObstaclePlacer>(root);
			placer.model = model.transform;
			placer.obstacle = ob;
		}));
	}

	// A coin or token: its collider (layer 13) on the wall, the model child that fades.
	static GameObject Coin(string name, bool isCoin)
	{
		// The clip and the model material are both named after the pickup, so Coin and Token get
		// separate ones.
		return Prefab(Make(null, name, Ts(typeof(SphereCollider), typeof(AudioSource), typeof(Coin)), go =>
		{
			// Layer 13 keeps pickups apart from the obstacle layer 8 that weapons hit.
			go.layer = 13;
			// The collider centre and the model child share the offset (0, -Wall, 0), so both sit
			// on the wall, like the obstacles' blocks.
			C<SphereCollider>(go).center = new Vector3(0, -Wall, 0);
			C<AudioSource>(go).clip = Clip(name, 0.5f);
			C<Coin>(go).isCoin = isCoin;
			C<Coin>(go).coinModel = Make(go, "Model", Mesh, m => { Renderer(m, name); m.transform.localPosition = new Vector3(0, -Wall, 0); });
		}));
	}

	// The loop of points, the tube, and the motor that the clip "MotorAnim" carries along the points,
	// one lap in 166.667 s at speed 1, with the camera on the pipe's wall.
	static GameObject Track()
	{
		// One clip is shared by Track and TrackFwd; its keys target the child path "Motor" under
		// whichever object plays it.
		var clip = new AnimationClip { name = "MotorAnim" };
		// Chosen so the circumference is Points × Spacing: 165 × 2 / 2π ≈ 52.52, which makes
		// neighbouring points about 2 apart.
		float radius = Points * Spacing / (2 * Mathf.PI);
		// Point k lies at angle 2πk/165 on a flat circle at y = 0; point 0 is at (52.52, 0, 0).
		Vector3 At(int k) { float a = 2 * Mathf.PI * k / Points; return new Vector3(radius * Mathf.Cos(a), 0, radius * Mathf.Sin(a)); }
		// Faces along the circle's tangent (-sin, 0, cos); at k = 0 that is +z.
		Quaternion Towards(int k) { float a = 2 * Mathf.PI * k / Points; return Quaternion.LookRotation(new Vector3(-Mathf.Sin(a), 0, Mathf.Cos(a))); }
		// There are 166 keys, about 1.0101 s apart. The last one, at time Lap, repeats point 0's
		// pose through k % Points, so the loop closes without a jump.
		for (int k = 0; k <= Points; k++) clip.AddPoseKey("Motor", Lap * k / Points, At(k % Points), Towards(k % Points));

		GameObject track = Make(null, "Track", Ts(typeof(Animation), typeof(Track)));
		GameObject points = Make(track, "TrackPoints", Type.EmptyTypes);
		for (int k = 0; k < Points; k++)
			Make(points, "Point" + k.ToString("000"), Type.EmptyTypes, go => { go.transform.localPosition = At(k); go.transform.localRotation = Towards(k); });
		GameObject segments = Make(track, "Segments", Type.EmptyTypes);
		// All 15 segments start with the Storm tube material.
		for (int i = 0; i < 15; i++) Make(segments, "Segment" + i, Mesh, go => Renderer(go, "StormTube"));
		// TrackFwd needs its own child called "Motor" so the shared clip's path resolves under it
		// too.
		GameObject fwd = Make(track, "TrackFwd", Ts(typeof(Animation)), go => Make(go, "Motor", Type.EmptyTypes));
		foreach (GameObject go in new[] { track, fwd })
		{
			// Each Animation gets the clip both as its default and under the name "MotorAnim".
			C<Animation>(go).clip = clip;
			C<Animation>(go).AddClip(clip, "MotorAnim");
		}
		var t = C<Track>(track);
		// Children are listed in creation order, so points[k] is point k.
		t.points = points.transform.Cast<Transform>().ToArray();
		t.segments = segments;
		t.trackFwd = fwd;

		// This is the "Motor" that the clip moves on Track; the camera rig rides on it.
		GameObject motor = Make(track, "Motor", Type.EmptyTypes);
		GameObject pivot = Make(motor, "CameraPivot", Ts(typeof(CameraControl)));
		GameObject camera = Make(pivot, "Main Camera", Ts(typeof(Camera), typeof(AudioSource), typeof(Player)), go =>
		{
			// The MainCamera tag is what Unity's Camera.main looks for.
			go.tag = "MainCamera";
			// In the pivot's frame the camera is at (0, -Wall, 0), on the pipe's wall where the
			// blocks and coins sit.
			go.transform.localPosition = new Vector3(0, -Wall, 0);
		});
		// The 3D HUD floats 2 units in front of the camera and moves with it.
		GameObject hud3D = Make(camera, "HUD3D", Ts(typeof(HUD3D)), go => go.transform.localPosition = new Vector3(0, 0, 2));
		// Eight TextMeshes, each name with and without "Clone"; only "Score" gets fixed text,
		// "SCORE".
		foreach (string n in new[] { "ScoreValue", "Score", "Coins", "Tokens" })
			foreach (string suffix in new[] { "", "Clone" })
				Make(hud3D, n + suffix, Ts(typeof(MeshRenderer), typeof(TextMesh)), go => C<TextMesh>(go).text = n == "Score" ? "SCORE" : "");
		// The background starts inactive and is the array's one element.
		C<HUD3D>(hud3D).hudBackground = new[] { Make(hud3D, "Background", Mesh, go => Renderer(go, "HudBackground"), false) };
		Make(hud3D, "CooldownController", Ts(typeof(MeshRenderer), typeof(Cooldown)), go =>
		{
			Renderer(go, "Cooldown");
			// Eight pieces; the lines take pieces 1, 2, 5 and 6.
			GameObject[] pieces = Enumerable.Range(0, 8).Select(i => Make(go, "Piece" + i, Mesh, p => Renderer(p, "CooldownPiece"))).ToArray();
			C<Cooldown>(go).lines = new[] { pieces[1], pieces[2], pieces[5], pieces[6] };
		});
		return track;
	}

	// The weapons, each on a mount under the camera, inactive until chosen: MG42, rockets, railgun.
	static Weapon[] Weapons(GameObject camera, GameObject explosion)
	{
		// The camera's parent is CameraPivot, which holds the CameraControl that both mount and
		// gun are given.
		var control = C<CameraControl>(camera.transform.parent.gameObject);
		// Each mount is made inactive. Its gun child takes the name without "Weapon", so
		// "WeaponMG42" gets a child "MG42".
		Weapon Mount(string name, Vector3 at, Type gun, Action<GameObject> set)
		{
			GameObject mount = Make(camera, name, Ts(typeof(Weapon)), go => { go.transform.localPosition = at; C<Weapon>(go).camControl = control; }, false);
			Make(mount, name.Replace("Weapon", ""), Ts(typeof(AudioSource), gun), set);
			return C<Weapon>(mount);
		}
		Weapon mg42 = Mount("WeaponMG42", new Vector3(0.3f, -0.3f, 0.5f), typeof(MG42), go =>
		{
			var gun = C<MG42>(go);
			gun.camControl = control;
			// 1 << 8 = 256 selects only layer 8, where obstacle blocks and fragments are.
			gun.hitLayer = 1 << 8;
			// One clip is given both to the gun's shot field and to its AudioSource.
			gun.sndShot = C<AudioSource>(go).clip = Clip("mg42Shot", 0.1f);
			// The muzzle with its two flashes and the smoke plane both start inactive.
			gun.muzzle = Make(go, "Muzzle", Type.EmptyTypes, m => { for (int i = 0; i < 2; i++) Make(m, "Flash" + i, Mesh, f => Renderer(f, "Flash")); }, false);
			gun.smokePlane = Make(go, "SmokePlane", Mesh, s => Renderer(s, "GunSmoke"), false);
			// The gun's parent is the mount, so this is the Weapon that Mount returns.
			gun.weapon = C<Weapon>(go.transform.parent.gameObject);
		});
		// The rocket prefab is made once and shared by both launchers. Its trail starts inactive.
		GameObject rocket = Prefab(Make(null, "Rocket", Ts(typeof(MeshRenderer), typeof(AudioSource), typeof(Rocket)), go =>
		{
			Renderer(go, "Rocket");
			C<AudioSource>(go).clip = Clip("rocketLaunch", 2);
			C<Rocket>(go).hitLayer = 1 << 8;
			C<Rocket>(go).explosion = explosion;
			C<Rocket>(go).trail = C<TrailRenderer>(Make(go, "Trail", Ts(typeof(TrailRenderer)), null, false));
		}));
		Weapon rockets = Mount("WeaponRockets", new Vector3(0, -0.3f, 0.5f), typeof(RocketWeapon), go =>
		{
			// Each launcher gets three slots, at z = 0, -0.3 and -0.6.
			RocketLauncher Launcher(string name, float side) => C<RocketLauncher>(Make(go, name, Ts(typeof(RocketLauncher)), l =>
			{
				l.transform.localPosition = new Vector3(side, 0, 0);
				C<RocketLauncher>(l).rocketModel = rocket;
				C<RocketLauncher>(l).points = Enumerable.Range(0, 3).Select(i => Make(l, "Slot" + i, Type.EmptyTypes, s => s.transform.localPosition = new Vector3(0, 0, -0.3f * i)).transform).ToArray();
			}));
			var weapon = C<RocketWeapon>(go);
			weapon.rocketLauncherRight = Launcher("LauncherRight", 0.4f);
			weapon.rocketLauncherLeft = Launcher("LauncherLeft", -0.4f);
			// rl holds the right launcher first, then the left.
			weapon.rl = new[] { weapon.rocketLauncherRight, weapon.rocketLauncherLeft };
		});
		// The laser prefab's root has no components; its Beam child points its beam field at its
		// own transform.
		GameObject laser = Prefab(Make(null, "Laser", Type.EmptyTypes, go => Make(go, "Beam", Ts(typeof(MeshRenderer), typeof(RailgunBeam)), b =>
		{
			Renderer(b, "Laser");
			C<RailgunBeam>(b).beam = b.transform;
		})));
		Weapon railgun = Mount("WeaponRailgun", new Vector3(0, -0.3f, 0.5f), typeof(Railgun), go =>
		{
			var gun = C<Railgun>(go);
			C<AudioSource>(go).clip = Clip("railgunHum", 3);
			C<AudioSource>(go).loop = true;
			gun.hitLayer = 1 << 8;
			gun.laserPrefab = laser;
			// Makes n0 at x = -0.2 and n1 at x = 0.2. Only when mesh is true do they get a
			// renderer with a material named n.
			Transform[] Pair(string n, bool mesh) => new[] { -0.2f, 0.2f }.Select((x, i) => Make(go, n + i, mesh ? Mesh : Type.EmptyTypes, p =>
			{
				p.transform.localPosition = new Vector3(x, 0, 0);
				if (mesh) Renderer(p, n);
			}).transform).ToArray();
			gun.rg = Pair("Rg", false);
			gun.pivot = Pair("Pivot", false);
			gun.beam = Pair("Beam", true);
			gun.marker = Pair("Marker", false);
		});
		// Data.weapons holds them in this order: MG42, rockets, railgun.
		return new[] { mg42, rockets, railgun };
	}

	// The UI screens that Menu2D names, each a UiElement; with gui, the OnGUI menu (Menu.cs) is the one that shows.
	static GameObject Menu(bool gui)
	{
		// The OnGUI Menu component is added only with gui. Menu2D is always there, because other
		// objects refer to it.
		GameObject menu = Make(null, "Menu", gui ? Ts(typeof(AudioSource), typeof(Menu2D), typeof(ScoreInfo), typeof(Menu)) : Ts(typeof(AudioSource), typeof(Menu2D), typeof(ScoreInfo)));
		C<AudioSource>(menu).clip = Clip("menuSwoosh", 0.3f);
		var m2d = C<Menu2D>(menu);
		// In gui mode Menu2D stays in place but disabled.
		m2d.enabled = !gui;
		// A screen; each element that is not a Button2D slides out along its vector as the screen hides, and back as it shows.
		UiElement Panel(string name, Action<GameObject> set = null, bool active = false) =>
			C<UiElement>(Make(menu, name, Ts(typeof(RectTransform), typeof(CanvasGroup), typeof(UiElement)), go =>
			{
				// set() builds the screen's children first, so the loop below can see them.
				set?.Invoke(go);
				// Button2D children are skipped because Button gives them their own Vector. Every
				// other child becomes a UiElement whose vector starts at (0, -200).
				foreach (Transform element in go.transform.Cast<Transform>().Where(t => !t.GetComponent<Button2D>()).ToArray())
					element.gameObject.AddComponent<UiElement>().vector = RT(Make(element.gameObject, "Vector", UI, v => RT(v).anchoredPosition = new Vector2(0, -200)));
			}, active));
		GameObject Txt(GameObject parent, string name, string text, bool active = true) =>
			Make(parent, name, Ts(typeof(RectTransform), typeof(Text)), go => C<Text>(go).text = text, active);
		GameObject Group(GameObject parent, string name, string text, bool active = true) =>
			Make(parent, name, Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image)), go => Txt(go, "Text", text), active);
		GameObject Button(GameObject parent, string name, params Type[] more) => Make(parent, name, Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(Button2D)).Concat(more).ToArray(), go =>
		{
			// Each button points at its own Image and gets a Vector child at (0, -200).
			C<Button2D>(go).uiImage = C<UnityEngine.UI.Image>(go);
			C<Button2D>(go).vector = RT(Make(go, "Vector", Ts(typeof(RectTransform), typeof(Button2DVector)), v => RT(v).anchoredPosition = new Vector2(0, -200)));
		});
		// Reads the "Text" child that Group creates; it works only on groups made that way.
		Text Label(GameObject group) => C<Text>(group.transform.Find("Text").gameObject);

		// The main screen starts active only when gui is off; the other panels start inactive.
		m2d.mainScreen = Panel("Main", main =>
		{
			GameObject play = Button(main, "Play");
			foreach (string b in new[] { "Settings", "Scores", "Shop", "BonusInfo", "Exit", "Facebook", "Twitter", "Site" }) Button(main, b);
			Button(main, "Vk", typeof(VkHider));
			m2d.btnNoAds = Button(main, "NoAds");
			// Only Play is listed as a main element; the other main buttons are not referenced.
			m2d.mainElements.element = new[] { play };
			// The three notice labels are built hidden.
			m2d.lockedLevelLabel = Txt(main, "Locked", "LOCKED: buy it in the shop", false);
			m2d.soonLevelLabel = Txt(main, "Soon", "SOON", false);
			m2d.rateThisLabel = Txt(main, "RateThis", "Rate Death Pipe?", false);
			// This is the same ScoreInfo that info2 fetches again further down.
			var info = C<ScoreInfo>(menu);
			info.labScore = Label(Group(main, "Score", ""));
			info.labBest = Label(Group(main, "Best", ""));
			info.labBestscore = Label(Group(main, "BestScore", ""));
			info.labCoins = Label(Group(main, "Coins", ""));
			info.labTokens = Label(Group(main, "Tokens", ""));
			Make(main, "LevelSwitcher", Ts(typeof(RectTransform), typeof(ScrollRect), typeof(LevelSwitcher)), go =>
			{
				var switcher = C<LevelSwitcher>(go);
				switcher.scrollrect = C<ScrollRect>(go);
				// The content is 2000 × 200; the five level labels sit inside it.
				GameObject content = Make(go, "Content", UI, c => RT(c).sizeDelta = new Vector2(2000, 200));
				switcher.content = RT(content);
				// Each label is a Text with the level's name in capitals, in level order.
				switcher.buttons = new[] { "Storm", "Hex", "Plastic", "Snow", "Soon" }.Select(n => RT(Txt(content, n, n.ToUpper()))).ToArray();
				switcher.levelId = new[] { 0, 1, 2, 3, 4 };
			});
		}, !gui);
		m2d.settingsScreen = Panel("Settings", s => { foreach (string b in new[] { "Tilt", "Touch", "Buttons", "Sound", "Music", "Graphics", "Save", "Default" }) Button(s, b); Make(s, "Sensivity", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Slider))); });
		m2d.exitScreen = Panel("Exit", s => { Txt(s, "Question", "Exit the game?"); Button(s, "Yes"); Button(s, "No"); });
		m2d.ingameMenuScreen = Panel("IngameMenu", s => { Txt(s, "Title", "PAUSE"); foreach (string b in new[] { "Resume", "Settings", "Shop", "MainMenu" }) Button(s, b); });
		m2d.mainMenuConfirmScreen = Panel("MainMenuConfirm", s => { Txt(s, "Question", "Quit to the main menu?"); Button(s, "Yes"); Button(s, "No"); });
		m2d.ammoScreen = Panel("Ammo", s => { foreach (string b in new[] { "MG42", "Rockets", "Railgun" }) Button(s, b); });
		// Like the main screen, the gradient starts active only without gui.
		m2d.backGradient = Panel("BackGradient", null, !gui);
		m2d.inputBlocker = Panel("InputBlocker");
		var info2 = C<ScoreInfo>(menu);
		m2d.bonusInfoScreen = Panel("BonusInfo", s =>
		{
			// These start as one-element arrays. LiveBonusUse and Shop append to them, so this
			// panel must be built before those two, or Append would get null.
			info2.labTimeBonus = new[] { Label(Group(s, "TimeBonus", "")) };
			info2.labPushBonus = new[] { Label(Group(s, "PushBonus", "")) };
			info2.labLiveBonus = new[] { Label(Group(s, "LiveBonus", "")) };
			Button(s, "Back");
		});
		m2d.liveBonusUseScreen = Panel("LiveBonusUse", s =>
		{
			Txt(s, "Question", "Continue? It takes one live bonus");
			// After this, labLiveBonus holds two labels, BonusInfo's first.
			info2.labLiveBonus = info2.labLiveBonus.Append(Label(Group(s, "LiveBonus", ""))).ToArray();
			Button(s, "Use"); Button(s, "Decline");
		});
		m2d.liveBonusGetScreen = Panel("LiveBonusGet", s => { Txt(s, "Question", "No live bonus left"); Button(s, "Shop"); Button(s, "Decline"); });
		m2d.shopScreen = Panel("Shop", s =>
		{
			// The shop's Filler gets its own semiBold font object, not the one stored in Data.
			s.AddComponent<Filler>().font = new Font("semiBold");
			var shop = s.AddComponent<ShopController>();
			// Fifteen items, each with its sku, its price in coins or tokens, and a money price.
			// The cost text says tokens only for skus starting with "level": "levelhex" shows "100
			// tokens" and "noads" shows "5000 coins".
			var items = new (string sku, int price, string money)[]
			{
				("levelhex", 100, "0.99"), ("levelplastic", 150, "0.99"), ("levelsnow", 200, "0.99"),
				("timebonus_20", 200, "0.99"), ("timebonus_100", 800, "2.99"), ("timebonus_300", 2000, "4.99"), ("timebonus_infinity", 10000, "9.99"),
				("warpbonus_20", 200, "0.99"), ("warpbonus_100", 800, "2.99"), ("warpbonus_300", 2000, "4.99"), ("warpbonus_infinity", 10000, "9.99"),
				("livebonus_10", 300, "0.99"), ("livebonus_50", 1200, "2.99"), ("livebonus_150", 3000, "4.99"), ("noads", 5000, "1.99"),
			}.Select(it => C<IAB_Info>(Make(s, it.sku, Ts(typeof(RectTransform), typeof(IAB_Info)), go =>
			{
				var item = C<IAB_Info>(go);
				item.sku = it.sku;
				item.coinsPrice = it.price;
				Txt(go, "Text", it.sku);
				item.price = C<Text>(Txt(go, "Price", it.money));
				Make(go, "Icon", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image)));
				item.currency = C<Text>(Txt(go, "Currency", "USD"));
				Txt(go, "Cost", it.price + (it.sku.StartsWith("level") ? " tokens" : " coins"));
			}))).ToArray();
			// Take(3) relies on the three level unlocks being listed first.
			shop.staticPurchases = items.Take(3).ToArray();
			// First throws if no item has this sku, so the sku strings must match the list.
			shop.staticTime = items.First(i => i.sku == "timebonus_infinity");
			shop.staticWarp = items.First(i => i.sku == "warpbonus_infinity");
			// labTimeBonus and labPushBonus each reach two labels here.
			info2.labTimeBonus = info2.labTimeBonus.Append(Label(Group(s, "TimeBonus", ""))).ToArray();
			info2.labPushBonus = info2.labPushBonus.Append(Label(Group(s, "PushBonus", ""))).ToArray();
			Button(s, "Back");
		});
		m2d.purchaseMessageScreen = Panel("PurchaseMessage", s =>
		{
			var message = s.AddComponent<PurchaseMessage>();
			// Four hidden messages in a fixed order, so messages[3] is FewCoins.
			message.messages = new[] { "Bought", "NoAds", "Good", "FewCoins" }.Select(n => Txt(s, n, n == "FewCoins" ? "Too few coins. Buy it for" : n == "NoAds" ? "No more ads" : n == "Good" ? "Good!" : "Bought!", false)).ToArray();
			// The FewCoins price and currency texts are children of that message.
			message.fewCoinsPrice = C<Text>(Txt(message.messages[3], "Price", ""));
			message.fewCoinsCurrency = C<Text>(Txt(message.messages[3], "Currency", ""));
			message.itemIconPlacer = Make(s, "IconPlacer", UI);
			m2d.purchaseMessage = message;
			Button(s, "Ok");
		});
		m2d.getItemConfirmScreen = Panel("GetItemConfirm", s =>
		{
			var item = s.AddComponent<GetItemInfo>();
			item.itemIconPlacer = Make(s, "IconPlacer", UI);
			item.getItemConfirmPrice = C<Text>(Txt(s, "Price", ""));
			item.coinsIcon = Make(s, "CoinsIcon", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image)));
			item.tokensIcon = Make(s, "TokensIcon", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image)));
			m2d.getItemInfo = item;
			Button(s, "Buy"); Button(s, "Cancel");
		});
		m2d.scoresScreen = Panel("Scores", s =>
		{
			foreach (string b in new[] { "Today", "Month", "AllTime", "Back", "Facebook", "Twitter" }) Button(s, b);
			Button(s, "Vk", typeof(VkHider));
			// The send button starts non-interactable.
			m2d.btnSend = C<UnityEngine.UI.Button>(Make(s, "Send", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Button)), go => C<UnityEngine.UI.Button>(go).interactable = false));
			GameObject board = Make(s, "Leaderboard", Ts(typeof(RectTransform), typeof(ScrollRect)));
			// The leaderboard content gets 100 rows, Row00 to Row99, each with empty Rank and
			// Score texts.
			m2d.leaderboard = Make(board, "Content", Ts(typeof(RectTransform), typeof(ScoresContentScaler), typeof(TextRestorer)), c =>
			{
				for (int i = 0; i < 100; i++)
					Make(c, "Row" + i.ToString("00"), UI, row => { Txt(row, "Rank", ""); Txt(row, "Score", ""); });
			});
			Txt(board, "Info", "");
			// The upload window and its panel start inactive.
			m2d.uploadWindow = C<UploadWindow>(Make(s, "UploadWindow", Ts(typeof(RectTransform), typeof(UploadWindow)), w =>
				Make(w, "Panel", UI, p => { Txt(p, "Message", ""); Make(p, "Indicator", UI); Button(p, "Ok"); }), false));
		});
		m2d.nameConfirmPanel = Panel("NameConfirm", s =>
		{
			Txt(s, "Question", "Your name on the leaderboard");
			m2d.nameLabel = C<NameLabelUpdater>(Make(s, "Name", Ts(typeof(RectTransform), typeof(Text), typeof(NameLabelUpdater))));
			Make(s, "Caret", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(TextCaret)));
			Button(s, "Ok");
		});
		// The keyboard, the rewarded screen and the HUD hang directly under Menu, not under a
		// panel, and each starts inactive.
		m2d.keyboard = C<Keyboard>(Make(menu, "Keyboard", Ts(typeof(RectTransform), typeof(Keyboard)), null, false));
		m2d.rewScr = C<RewardedScreen>(Make(menu, "RewardedScreen", Ts(typeof(RectTransform), typeof(RewardedScreen)), null, false));
		m2d.hudScreen = C<HUD>(Make(menu, "HUD", Ts(typeof(RectTransform), typeof(HUD)), hud =>
		{
			var h = C<HUD>(hud);
			// Controls and items start inactive, as do the effect and the two bonus values.
			h.controls = Make(hud, "Controls", UI, c => { Button(c, "Left"); Button(c, "Right"); }, false);
			h.items = Make(hud, "Items", UI, i => { Button(i, "TimeDilation"); Button(i, "Warp"); }, false);
			h.timeDilation = C<TimeDilationEffect>(Make(hud, "TimeDilationEffect", Ts(typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(TimeDilationEffect)),
				go => C<TimeDilationEffect>(go).img = C<UnityEngine.UI.Image>(go), false));
			h.timeBonusValue = Label(Group(hud, "TimeBonusValue", "", false));
			h.pushBonusValue = Label(Group(hud, "PushBonusValue", "", false));
		}, false));
		// Build does not keep the result; it reaches the menu's parts through Menu2D's fields.
		return menu;
	}
}
