using UnityEngine;

public class SpeedParticleGenerator : MonoBehaviour
{
    
	Camera mainCam;
	GameObject generator;
	GameObject cloneParticle;

	/// <summary>
	/// The prefab must sit under Resources/Prefabs/FX, and the generator path must exist under
	/// MainCameraPrefab.
	/// </summary>
	void Awake ()
	{
        generator = GameObject.Find("MainCameraPrefab/SpeedParticlesGenerator");
        mainCam= Camera.main;
        cloneParticle = (GameObject)Resources.Load("Prefabs/FX/SpeedParticle", typeof(GameObject));
    }

	/// <summary>
	/// Spawns two particles every frame, so the rate follows the frame rate: at 60 fps that is 120
	/// per second.
	/// </summary>
	void Update ()
	{

        float _X= Random.Range(-2f, 2f);
        float _Y = Random.Range(-4f, 4f);
        float scaleX = Random.Range(0.001f, 0.01f);
        float scaleZ = Random.Range(0.02f,0.05f); 

		GameObject _partclX2 = Object.Instantiate(cloneParticle) as GameObject;
		GameObject partclX2Clone = Object.Instantiate(cloneParticle) as GameObject;

        _partclX2.transform.rotation = mainCam.transform.rotation;
		_partclX2.transform.position = generator.transform.position + new Vector3(_X, _Y, 0);
		_partclX2.transform.localScale = new Vector3(scaleX, 1, scaleZ);

		partclX2Clone.transform.rotation = mainCam.transform.rotation;
		// The clone is mirrored through the generator point. For example, (1.5, -3) pairs with
		// (-1.5, 3).
		partclX2Clone.transform.position = generator.transform.position + new Vector3(-_X, -_Y, 0);
		partclX2Clone.transform.localScale = new Vector3(scaleX, 1, scaleZ);
	}
}
