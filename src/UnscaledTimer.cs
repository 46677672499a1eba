using UnityEngine;

/// <summary>
/// Counts real seconds, whatever the time scale, and then destroys its own object.
/// </summary>
public class UnscaledTimer : MonoBehaviour
{
	private float timeLeft;
	private bool isCounting;

	public void SetTimeDuration(float duration)
	{
		timeLeft = duration;
		isCounting = true;
	}

	void Update()
	{
		if (isCounting)
		{
			timeLeft -= Time.unscaledDeltaTime;
			if (timeLeft <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
