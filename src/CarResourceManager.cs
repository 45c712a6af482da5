/*
 * Holds the assets for each car model and builds configured car instances from them. Create spawns
 * the manager prefab under a parent and runs Init, which falls back to the Mobile/Diffuse shader
 * when none is assigned. SpawnCar picks the pack for the model and instantiates the drivable
 * prefab for the player or the ghost prefab otherwise. It gives the car its own skinned body and
 * wheel materials and adds skidmarks and a shadow projector when the conditions below allow.
 */
using UnityEngine;

[System.Serializable]
public class CarResourcePack
{
	[SerializeField]
	public Object drivablePrefab;
	
	[SerializeField]
	public Object ghostPrefab;
	
	[SerializeField]
	public Texture2D[] skins;
}

public class CarResourceManager : MonoBehaviour {
	
	public CarResourcePack blaze;
	public CarResourcePack bullet;
	public CarResourcePack r18;
	public CarResourcePack sunstorm;
	public CarResourcePack tsunami;
	public CarResourcePack vice;
	
	public Shader defaultCarShader;
	
	public Cubemap monzaCubemap;
	public Cubemap canyonCubemap;
	public GameObject basicSkidmarks;
	
	public Material baseBodyMat;
	public Material baseWheelMat;
	
	public static CarResourceManager Create(Transform parent)
	{
		CarResourceManager rm = CreationHelper.SpawnLocal<CarResourceManager>("Cars/Prefabs/CarResourceManager", parent);
		rm.Init ();
		return rm;
	}
	
	public void Init()
	{
		if(defaultCarShader == null)
		{
			defaultCarShader = Shader.Find("Mobile/Diffuse");
		}
	}
	
	public Car SpawnCar(int carID, CarInfo carInfo, bool playerCar)
	{
		CarResourcePack resourcePack = GetResourcePackForModel(carInfo.model);
		Object prefab = playerCar ? resourcePack.drivablePrefab : resourcePack.ghostPrefab;
		
		// The chosen prefab must be a GameObject that carries a Car component for this cast and
		// lookup to succeed.
		Car car = ((GameObject)Instantiate(prefab)).GetComponent<Car>();
		car.Init(carID, carInfo.name);
		
		// Set Textures from Packs
		Material bodyMatInst = Object.Instantiate (baseBodyMat);
		bodyMatInst.mainTexture = resourcePack.skins [carInfo.skin];
		if(Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
		{
			bodyMatInst.SetTexture("_Cube", canyonCubemap);
		}
		
		Material wheelMatInst = Object.Instantiate (baseWheelMat);
		wheelMatInst.mainTexture = resourcePack.skins [carInfo.skin]; 
		
		MeshRenderer[] carMeshRenders = car.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in carMeshRenders)
		{
			// Any renderer whose name does not contain "Body" gets the wheel material.
			if (renderer.name.Contains("Body"))
				renderer.material = bodyMatInst;
			else
				renderer.material = wheelMatInst;
		}
		
		// Replace skidmarks
		CarDynamics dynamics = car.GetComponent<CarDynamics>();
		// Skidmarks are added only when the prefab has none and Device.IsHardwareDecent returns
		// true.
		if(dynamics && dynamics.skidmarks == null && Device.IsHardwareDecent ())
		{
			dynamics.skidmarks = CreationHelper.SpawnLocal<Skidmarks>(basicSkidmarks, null);
		}
		
		if(playerCar && Application.platform != RuntimePlatform.Android)
		{
			// Player cars on platforms other than Android get a shadow projector sized 1.35 for
			// the R18 and 1.1 for other models.
			CarShadowProjector.CreateFor (car.transform, car.type == CarModel.R18 ? 1.35f:1.1f);
		}
		
		return car;
	}

	private CarResourcePack GetResourcePackForModel(CarModel model)
	{
		switch(model)
		{
		case CarModel.Blaze:
			return blaze;
		case CarModel.Bullet:
			return bullet;
		case CarModel.R18:
			return r18;
		case CarModel.Sunstorm:
			return sunstorm;
		case CarModel.Tsunami:
			return tsunami;
		case CarModel.Vice:
			return vice;
		}
		
		// Models not listed above fall back to the bullet pack.
		return bullet;
	}
}
