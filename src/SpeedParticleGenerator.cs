/*
 * Spawns a pair of speed-particle prefabs every frame around a generator object under the main
 * camera prefab, and turns each one to the camera's rotation.
 */
using UnityEngine;

public class SpeedParticleGenerator : MonoBehaviour
{
    
	Camera mainCam;
	GameObject generator;
	GameObject cloneParticle;

	void Awake ()
	{
        generator = GameObject.Find("MainCameraPrefab/SpeedParticlesGenerator");
        mainCam= Camera.main;
        cloneParticle = (GameObject)Resources.Load("Prefabs/FX/SpeedParticle", typeof(GameObject));
    }

	void Update ()
	{

        float offsetX= Random.Range(-2f, 2f);
        float offsetY = Random.Range(-4f, 4f);
        float scaleX = Random.Range(0.001f, 0.01f);
        float scaleZ = Random.Range(0.02f,0.05f); 

		// Two objects are created per frame, so the spawn rate follows the frame rate: 60 fps
		// gives 120 per second.
		GameObject particle = Object.Instantiate(cloneParticle) as GameObject;
		GameObject mirroredParticle = Object.Instantiate(cloneParticle) as GameObject;

        particle.transform.rotation = mainCam.transform.rotation;
		particle.transform.position = generator.transform.position + new Vector3(offsetX, offsetY, 0);
		particle.transform.localScale = new Vector3(scaleX, 1, scaleZ);

		mirroredParticle.transform.rotation = mainCam.transform.rotation;
		// The second particle sits at the point mirrored through the generator, so an offset of
		// (1.5, -3) becomes (-1.5, 3). Offsets run along world x and y, not the camera's axes.
		mirroredParticle.transform.position = generator.transform.position + new Vector3(-offsetX, -offsetY, 0);
		mirroredParticle.transform.localScale = new Vector3(scaleX, 1, scaleZ);
	}
}
