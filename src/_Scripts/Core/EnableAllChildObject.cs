/*
 * Re-activates every child each time this object is enabled. The child list is captured once in
 * Awake, so children added later are not included.
 */
using UnityEngine;

public class EnableAllChildObject : MonoBehaviour 
{
	GameObject[] listChild;

	void Awake()
	{
		listChild = new GameObject[transform.childCount];
		for(int i = 0; i < listChild.Length;i++)
		{
			listChild [i] = transform.GetChild (i).gameObject;
		}
	}
	
	void OnEnable()
	{
		for(int i = 0; i < listChild.Length;i++)
		{
			listChild [i].SetActive(true);
		}
	}
}
