using UnityEngine;

/// <summary>
/// Optimizer - оптимизатор объектов
/// 
/// Вешаем скрипт на камеру и указываем тэг, которым помечен оптимизируемый объект.
/// Далее идет циклическая проверка расстояния,на заданных интервалах шажков - если от объекта до нашей камеры расстояние больше "dist" - отключает объект
/// </summary>
public class Optimizer : MonoBehaviour
{
	//тэг оптимизированных объектов
	public string tagOfObjects = "Tree";
	//на каком расстоянии от камеры начнут рисоваться объекты
	public float dist = 100;
	//сколько объектов за цикл проверим на включение в сцену, за один проход update
	public int steps = 50;
	public GameObject[] gos;
	private int x = 0;
	private float d;
	private float dx,dy;
	
	void Start(){
		dist*=dist;
		gos=GameObject.FindGameObjectsWithTag(tagOfObjects);
		Debug.Log (tagOfObjects + " = " + gos.Length);
	}
	
	void Update(){
		if (gos == null || gos.Length == 0) return;
		for (int i=0; i<steps; i++){
			x++; if (x>=gos.Length) x=0;
			dx=transform.position.x-gos[x].transform.position.x;
			dy=transform.position.z-gos[x].transform.position.z;
			d=dx*dx+dy*dy;
			if (d<dist){
				if (!gos[x].activeSelf)
					gos[x].SetActive(true);
			}
			else if (gos[x].activeSelf)
				gos[x].SetActive(false);
		}
	}
}
