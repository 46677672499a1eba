/*
 * Requests Android external storage permissions through a lazily created singleton.
 * InitiatePermissionsUsage checks the write permission and asks for both storage permissions only
 * if it is missing. On other platforms the check passes and nothing is requested.
 */
using UnityEngine;

public class AndroidPermissionsUsage
{
	private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
	private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

	private static AndroidPermissionsUsage _instance;
	public static AndroidPermissionsUsage Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AndroidPermissionsUsage();
			}
			return _instance;
		}
	}

	private string[] permissionNames = new string[]
	{
		WRITE_STORAGE_PERMISSION,
		READ_STORAGE_PERMISSION
	};

	private AndroidPermissionsUsage()
	{
	}

	public void InitiatePermissionsUsage()
	{
		if (!CheckPermissions())
		{
			AskForGrantPermissions();
		}
	}

	private bool CheckPermissions()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return true;
		}

		// Only the write permission is tested here, though the read permission is requested
		// alongside it.
		return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
	}

	private void AskForGrantPermissions()
	{
		// Both callbacks only log, so each later InitiatePermissionsUsage call checks the grant
		// afresh.
		AndroidPermissionsManager.RequestPermission(permissionNames, new AndroidPermissionCallback((grantedPermission) => {
			Debug.Log("permissions granted");
		}, (deniedPermission) => {
			Debug.Log("permissions denied");
		}));
	}
}
