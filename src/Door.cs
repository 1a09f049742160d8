using UnityEngine;

/// <summary>
/// A door of the vehicle (the chassis' backDoor): opening turns it by openAngle degrees around its
/// own pivot, closing turns it back to the angle it had in Awake.
/// </summary>
public class Door : CarPart
{
	public bool isOpen;

	[Tooltip("Graus que a porta gira ao abrir")]
	public float openAngle = 90f;

	private float closedAngle;

	protected override void Awake()
	{
		base.Awake();

		this.closedAngle = this.transform.localEulerAngles.z;
	}

	public void Open()
	{
		this.isOpen = true;
		this.SetAngle(this.closedAngle + this.openAngle);
	}

	public void Close()
	{
		this.isOpen = false;
		this.SetAngle(this.closedAngle);
	}

	public void Change()
	{
		if(this.isOpen)
		{
			this.Close();
		}
		else
		{
			this.Open();
		}
	}

	private void SetAngle(float angle)
	{
		Vector3 angles = this.transform.localEulerAngles;
		angles.z = angle;
		this.transform.localEulerAngles = angles;
	}
}
