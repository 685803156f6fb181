/*
 * Forwards three calls to BubbleManager's matching IsBubbleIn methods, so they can be invoked on
 * this component.
 */
using UnityEngine;

public class IsBubbleInSwitch : MonoBehaviour {

	public void IsBubbleIn1False()
	{
		BubbleManager.instance.IsBubbleIn1False();
	}

	public void IsBubbleIn2False()
	{
		BubbleManager.instance.IsBubbleIn2False();
	}

	public void IsBubbleIn3False()
	{
		BubbleManager.instance.IsBubbleIn3False();
	}
}
