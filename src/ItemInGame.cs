using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

/// <summary>
/// Inspector-only data holder for an in-game item; it has no behaviour.
/// </summary>
public class ItemInGame : MonoBehaviour {
	public string IDNumber = "Item ID";
	public GameObject Skill;
	public GameObject SkillBig;
	public float howHPPlus;
    // Use this for initialization
    void Start () {
	}



    // Update is called once per frame
    void Update () {
	
	}

}
