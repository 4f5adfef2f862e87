/*
 * Drives one obstacle on the track. Every instance registers in the static collection, and its
 * colNum holds its index there. When the camera pivot comes near, it plays a pass-by sound once,
 * at a volume set by the distance to the nearest sound point. It removes and destroys itself once
 * the track's nearest point passes it. Hits go through Crack, SplitOff or the explosion methods,
 * which swap in the cracked model and detach fragments. isRuined makes sure the fragments are
 * broken up only once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Obstacle : MonoBehaviour{

    private Obstacle comp;
    private SoundPitcher soundPitcher;

    public Transform[] soundPoints;
    public GameObject projector;
    public Transform colliders;

    public float rotationSpeed;

    public int num;
    public int colNum;

    public float[] coinAngles;
    public Coin coin;
    public Coin token;
    [System.NonSerialized]
    public static Transform[] gunTargetList;

    /// <summary>
    /// This flag is shared by all obstacles. CollidersState sets it, and Start reads it so that
    /// obstacles spawned while pushed out begin with their colliders off.
    /// </summary>
    [System.NonSerialized]
    public static bool isPushed;

    public GameObject[] crackedModel;
    public CrackedFragment[] fragments;
    public GameObject[] normalModel;

    private bool soundFlag;
    private bool destroyFlag;

    private Transform cameraPivot;
    private Transform obstaclePivot;

    private bool isCracked;
    private bool isRuined;

    private Explosion explosion;
    private SmokeParticle smokeParticle;

    /// <summary>
    /// Lists live obstacles in the order they registered, with no gaps. ObstaclePlacer divides
    /// colNum by this array's length to stagger its animation.
    /// </summary>
    [System.NonSerialized]
    public static Obstacle[] collection;

    public void Start(){
        comp=GetComponent<Obstacle>();
        soundPitcher=GetComponent<SoundPitcher>();

        soundFlag=false;

        cameraPivot=Camera.main.transform.parent;
        obstaclePivot=transform;

        AddToCollection();

        if (isPushed)
            colliders.gameObject.SetActive(false);
    }
    public void BuildPath(){
    }
    /// <summary>
    /// Each add copies the whole array into a new one longer by one, then appends this obstacle and
    /// stores its index.
    /// </summary>
    public void AddToCollection(){
        if (collection==null) collection=new Obstacle[0];

        Obstacle[] oldCollection=collection;
        collection=new Obstacle[oldCollection.Length+1];

        for(int i=0;i<oldCollection.Length;i++)
            collection[i]=oldCollection[i];

        collection[collection.Length-1]=comp;
        colNum=collection.Length-1;
    }
    public void DeleteFromCollection(){
        if (System.Array.IndexOf(collection,comp)<0) return; //Track.Clear has emptied the collection already
        // The array is rebuilt without this obstacle, and every remaining entry gets a new colNum
        // so indices stay contiguous from 0.
        Obstacle[] oldCollection=collection;
        collection=new Obstacle[oldCollection.Length-1];
        int counter=0;
        for(int i=0;i<oldCollection.Length;i++){
            if (!oldCollection[i].Equals(comp)){
                collection[counter]=oldCollection[i];
                collection[counter].colNum=counter;
                counter++;
            }
        }
    }
    public void Update () {
        // The sound check runs only until a sound has played and only while the obstacle is
        // uncracked, and only when the camera pivot is within 4 units.
        if (!soundFlag && !isCracked && Vector3.Distance(cameraPivot.position,obstaclePivot.position)<4){
            float minDist=Mathf.Infinity;
            foreach(Transform point in soundPoints){
                // Both points are projected into the 2D ring plane. The player uses its radius at
                // the camera's roll. Each sound point uses its radius at the obstacle's roll plus
                // its signed angle from up. The smallest distance found sets the volume.
                Vector2 cameraV2 = Sys.AngleToVector2(cameraPivot.localEulerAngles.z)*Globals.player.transform.localPosition.magnitude;
                Vector2 obstacleV2 = Sys.AngleToVector2(transform.localEulerAngles.z+Vector2.Angle(point.localPosition,Vector2.up)*Mathf.Sign(-point.localPosition.x))*point.localPosition.magnitude;
                float dist=Vector2.Distance(cameraV2,obstacleV2);
                if (dist<minDist) minDist=dist;
            }

            float alpha=Mathf.Abs(Mathf.Abs(cameraPivot.localEulerAngles.z)-Mathf.Abs(obstaclePivot.localEulerAngles.z));
            if (alpha>180)
                alpha=360-alpha;
            float volume=0;
            // Volume falls linearly from 1 at distance 0 to 0 at 2.3 and beyond. For example, a
            // distance of 1.15 gives 0.5.
            if (minDist<2.3f) volume=Mathf.Lerp(1,0,minDist/2.3f);
            // soundFlag is set only when the sound actually plays, so with sound off or no
            // SoundPitcher the check repeats every frame while in range.
            if (Globals.sound!=0){
                if (soundPitcher){
                    soundPitcher.pitch=Random.Range(0.9f,1.1f);
                    GetComponent<AudioSource>().volume=volume;
                    GetComponent<AudioSource>().Play();
                    soundFlag=true;
                }else print("Sound Pitcher Not Found");
            }
        }

        if (rotationSpeed!=0) obstaclePivot.Rotate(0,0,rotationSpeed*Time.deltaTime);

        int offset=1;
        // The obstacle is removed once the track's nearest point is one past num. Values below
        // zero wrap by adding 165, so nearest point 0 matches num 164.
        int tmpVal=Globals.track.nearestPointNumber-offset;
        if (tmpVal<0)
            tmpVal+=165;

        if (num==tmpVal && !destroyFlag){
            DeleteFromCollection();
            // If the sound has played, the object stays alive until its AudioSource stops. It is
            // still taken out of collection at once.
            if (soundFlag) StartCoroutine(DestroyAfterSound());
            else Destroy(gameObject);
            // This prevents a second removal on later frames while DestroyAfterSound is waiting.
            destroyFlag=true;
        }
    }
    public void Kill(){
        DeleteFromCollection();
        Destroy(gameObject);
        destroyFlag=true;
    }
    public IEnumerator DestroyAfterSound(){
        while (GetComponent<AudioSource>().isPlaying)
            yield return null;
        Destroy(gameObject);

    }
    /// <summary>
    /// Swaps only the first normal model for the first cracked model and disables every child
    /// collider. isCracked also stops the sound check.
    /// </summary>
    public void Crack(){
        if (!isCracked){
            crackedModel[0].SetActive(true);
            normalModel[0].SetActive(false);

            isCracked=true;
            foreach(Transform trans in colliders.transform){
                trans.GetComponent<Collider>().enabled=false;
            }
        }
    }
    /// <summary>
    /// Detaches just the hit fragment with strength 1 and turns off its collider. With no fragment
    /// it cracks the whole obstacle instead. Once the cracked model has fewer than 20 children,
    /// Ruin detaches every fragment still attached.
    /// </summary>
    public void SplitOff(Vector3 hitP,CrackedFragment fragment){
        int energy=0;
        if (fragment){
            fragment.Detach(Vector3.zero,1);
            fragment.GetComponent<Collider>().enabled=false;
        }
        else Crack();

        if (crackedModel[0].transform.childCount<20) Ruin();
    }
    /// <summary>
    /// Detaches the remaining fragments with a second argument of 2.5, larger than the 1 that Ruin
    /// uses.
    /// </summary>
    public void Explode(){
        Crack();

        if (!isRuined){
            for(int i=0;i<fragments.Length;i++){
                if (fragments[i] && !fragments[i].isDetached){
                    fragments[i].Detach(Vector3.zero,2.5f);
                }
            }
            isRuined=true;
        }
    }
    /// <summary>
    /// Detaches fragments with 1.5 and spawns a fire-and-smoke explosion at the hit point with dark
    /// smoke.
    /// </summary>
    public void RocketExplode(Vector3 hitP){
        Crack();

        if (!isRuined){
            for(int i=0;i<fragments.Length;i++){
                if (fragments[i] && !fragments[i].isDetached){
                    fragments[i].Detach(Vector3.zero,1.5f);
                }
            }
            Explosion tEx;
            tEx=CreateExplosion(hitP,0.2f,3,4,true,true,Globals.data.sound.rocketExplosion);
            tEx.smokeColor=new Color(0.2f,0.2f,0.2f,1);
            isRuined=true;
        }
    }
    public void LaserExplode(Vector3 hitP,Vector3 dir){
        Crack();

        if (!isRuined){
            Vector3 pos;
            // Samples five points along dir, at 0, 0.5, 1, 1.5 and 2 units from hitP, and deletes
            // fragments within 0.7 of any of them. This cuts a channel before the rest are
            // detached gently with 0.7.
            for(int i2=0;i2<5;i2++){
                pos=hitP+dir*(i2/2f);
                for(int i=0;i<fragments.Length;i++){
                    if (Vector3.Distance(pos,fragments[i].transform.position)<0.7f){
                        fragments[i].Delete();
                    }
                }
            }

            for(int i3=0;i3<fragments.Length;i3++){
                if (fragments[i3] && !fragments[i3].isDetached){
                    fragments[i3].Detach(Vector3.zero,0.7f);
                }
            }

            Explosion tEx2;
            tEx2=CreateExplosion(hitP,0.2f,0,3,false,true,Globals.data.sound.laserExplosion);
            tEx2.smokeColor=new Color(0.4f,0.4f,0.4f,1);
            isRuined=true;
        }
    }
    public void Ruin(){
        if (!isRuined){
            for(int i=0;i<fragments.Length;i++){
                if (fragments[i] && !fragments[i].isDetached){
                    fragments[i].Detach(Vector3.zero,1);
                }
            }
            isRuined=true;
        }
    }
    /// <summary>
    /// The shared prefab is created at the origin and then moved to pos. The last explosion is kept
    /// in the explosion field. The clip, when given, plays with a pitch between 0.95 and 1.05.
    /// </summary>
    public Explosion CreateExplosion(Vector3 pos,float lTime,float fSize,float sSize,bool fire,bool smoke,AudioClip snd){
        GameObject expObj=Instantiate<GameObject>(Globals.data.other.explosion,Vector3.zero,Quaternion.identity);
        Explosion exp=expObj.GetComponent<Explosion>();
        exp.lifeTime=lTime;
        exp.fireSize=fSize;
        exp.smokeSize=sSize;
        exp.fire=fire;
        exp.smoke=smoke;
        expObj.transform.position=pos;
        explosion=exp;
        if (snd){
            expObj.GetComponent<AudioSource>().clip=snd;
            expObj.GetComponent<AudioSource>().pitch=Random.Range(0.95f,1.05f);
            expObj.GetComponent<AudioSource>().Play();
        }
        return exp;
    }
    /// <summary>
    /// Makes at most one smoke per obstacle. Later calls return null. The smoke is placed half a
    /// unit from pos toward the camera and starts fully transparent.
    /// </summary>
    public GameObject CreateSmoke(Vector3 pos,float sSize,float brightness){
        GameObject smkObj=null;
        if (!smokeParticle){
            smkObj=Instantiate<GameObject>(Globals.data.other.smoke,Vector3.zero,Quaternion.identity);
            SmokeParticle smk=smkObj.GetComponent<SmokeParticle>();
            smk.size=sSize;
            Vector3 direction=(pos-Camera.main.transform.position).normalized;
            smkObj.transform.position=pos-direction/2;
            smkObj.GetComponent<Renderer>().material.color=new Color(brightness,brightness,brightness,0);
            smokeParticle = smk;
        }
        return (smkObj);
    }

    /// <summary>
    /// The static isPushed is set to the opposite of state, which changes how obstacles spawned
    /// later start.
    /// </summary>
    public void CollidersState(bool state){
        colliders.gameObject.SetActive(state);
        isPushed=!state;
    }
}
