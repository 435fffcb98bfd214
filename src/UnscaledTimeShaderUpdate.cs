using UnityEngine;
using UnityEngine.UI;

//  sets material shader time based on unscaled time
public class UnscaledTimeShaderUpdate : MonoBehaviour
{
	private Image image;

	void Start()
	{
		image = GetComponent<Image>();
	}

	/// <summary>
	/// Lets the shader animate from unscaled time, so it keeps moving while timeScale is 0.
	/// </summary>
	void Update()
	{
		image.material.SetFloat("_UnscaledTime", Time.unscaledTime);
	}
}
