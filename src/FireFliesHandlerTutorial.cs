/*
 * Tutorial variant that reacts only to trees: it links to a tree's TreeHandler and flags whether
 * that tree is named "Tree 1" or "Tree 2", and leaving any tree clears the link and both flags.
 */
using UnityEngine;

public class FireFliesHandlerTutorial : FireFliesHandler
{
	private bool isAtTree2;
	
	public bool IsAtTree2 
	{
		get {
			return isAtTree2;
		}
	}
	
	private bool isAtTree1;
	
	public bool IsAtTree1 
	{
		get {
			return isAtTree1;
		}
	}
	
	
	public void OnTriggerEnter(Collider other)
    {
		if(other.tag.Equals("Tree")) 
		{
			curObj = other.gameObject;
			handler = curObj.GetComponent<TreeHandler>();
			if(other.name.Equals("Tree 2")) {
				isAtTree2 = true;
			}
			if(other.name.Equals("Tree 1")) {
				isAtTree1 = true;
			}
		}
	}
	
	
	public void OnTriggerExit(Collider other)
    {
		if(other.tag.Equals("Tree")) 
		{
			curObj = null;
			handler = null;
			isAtTree1 = false;
			isAtTree2 = false;
		}
	}
}
