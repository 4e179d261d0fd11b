// Stand-in for NGUI, the UI kit: a label's text and the UI camera. It draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public static class UICamera
{
	public static Camera mainCamera;
}
