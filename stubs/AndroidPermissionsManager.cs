// Plain stand-in for the phone's permission service: the stand-in phone allows the permissions in
// allowedPermissions (none unless set) and answers each request through the callback.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
	internal readonly Action<string> granted;
	internal readonly Action<string> denied;

	public AndroidPermissionCallback(Action<string> granted, Action<string> denied)
	{
		this.granted = granted;
		this.denied = denied;
	}
}

public static class AndroidPermissionsManager
{
	public static readonly HashSet<string> allowedPermissions = new HashSet<string>();
	static readonly HashSet<string> grantedPermissions = new HashSet<string>();

	public static bool IsPermissionGranted(string permissionName) => grantedPermissions.Contains(permissionName);

	public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
	{
		foreach (string permission in permissionNames)
		{
			Console.WriteLine("permission service: asks for " + permission);
			if (allowedPermissions.Contains(permission))
			{
				grantedPermissions.Add(permission);
				callback.granted(permission);
			}
			else
			{
				callback.denied(permission);
			}
		}
	}
}
