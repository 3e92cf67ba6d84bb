using UnityEngine;


public class red_tabs : MonoBehaviour
{
	public GameObject BASE;
	public GameObject EASY;
	public GameObject FLAGS;
	public GameObject PREMIUM;
	public GameObject PSEUDO;
	public GameObject D3D;
	
	public Vector3 start;
	public Vector3 end;
	
	public float t;
	
	void Start() 
	{
		// инициализация начального и конечного загалка, для появления меню с правой стороны
		start 	= transform.position;
		end 	= BASE.transform.position;
		// скорость подхода к нужной странице
		t = Time.time + 0.4f;
	} 
	void Update()
	{
		// интерполяция в момент смены страницы
		transform.position = Vector3.Lerp(end, start, (t-Time.time)/0.4f);
		
		// проверка на увет нажатия по кнопки для перехода окна
		if( Input.GetMouseButtonDown(0))
		{
			Vector3 ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray, Vector3.forward);
			if(hit.collider != null)
			{
				if(hit.collider.gameObject == BASE || hit.collider.gameObject == EASY || hit.collider.gameObject == FLAGS || hit.collider.gameObject == PREMIUM || hit.collider.gameObject == PSEUDO || hit.collider.gameObject == D3D)
				{
					// подготавливаемся к инетрполяции
					start 	= transform.position;
					end 	= hit.collider.gameObject.transform.position;
					t 		= Time.time + 0.4f;
					// выключаем активные кнопки другие кнопки
					BASE.GetComponent<bdsekect>().SetDisabled();
					EASY.GetComponent<bdsekect>().SetDisabled();
					FLAGS.GetComponent<bdsekect>().SetDisabled();
					PREMIUM.GetComponent<bdsekect>().SetDisabled();
					PSEUDO.GetComponent<bdsekect>().SetDisabled();
					D3D.GetComponent<bdsekect>().SetDisabled();
					//выделяем нажатую кнопку
					hit.collider.GetComponent<bdsekect>().SetEnabled();
				}
			}
		}
	}
}
