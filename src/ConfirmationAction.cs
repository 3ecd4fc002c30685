/*
 * Describes a popup confirmation as a title and text plus one callback: either a target GameObject
 * with a method name and optional parameter for SendMessage, or a delegate.
 */
using System;
using UnityEngine;

public class ConfirmationAction
{
	public ConfirmationAction(GameObject gameObjectToCall, string methodToInvoke, string title, string text)
	{
		this.gameObject = gameObjectToCall;
		this.method = methodToInvoke;
		this.title = title;
		this.text = text;
		this.parameters = null;
		this.action = null;
	}

	public ConfirmationAction(GameObject gameObjectToCall, string methodToInvoke, object parametersToSend, string title, string text)
	{
		this.gameObject = gameObjectToCall;
		this.method = methodToInvoke;
		this.title = title;
		this.text = text;
		this.parameters = parametersToSend;
		this.action = null;
	}

	/// <summary>
	/// This overload leaves gameObject, method and parameters at null, so callers that check
	/// gameObject or action take the delegate route.
	/// </summary>
	public ConfirmationAction(string title, string text, Action action)
	{
		this.title = title;
		this.text = text;
		this.action = action;
	}

	public GameObject gameObject;

	public string method;

	public string title;

	public string text;

	public object parameters;

	public Action action;
}
