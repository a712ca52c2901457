/*
 * Applies material overrides chosen by GPU. At Start, ChangeSettingsOnGPU walks its GpuSettings
 * entries in order and applies the first one whose code's name, lowercased, appears in the
 * lowercased SystemInfo.graphicsDeviceName. Applying an entry applies each of its
 * RenderMaterialSettings, which sets its material as the shared material of each renderer and then
 * fires onApply. GPU_NAMES is the static table that maps each code to the substring being matched.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GpuEnumName
{
	public enum GpuCodes { 
		MALI_400, 
		POWERVR_SGX540,
	}

	public GpuCodes code;
	public string name;
}

[Serializable]
public class GpuSettings
{
	public GpuEnumName.GpuCodes gpuCode;
	public RenderMaterialSettings[] settings;

	public void Apply()
	{
		if (settings == null || settings.Length == 0)
			return;
		for (int i=0; i<settings.Length; ++i) 
		{
			settings[i].Apply();
		}
	}

	private string GetGPUNameByCode(GpuEnumName.GpuCodes code)
	{
		for(int i=0; i<GPU_NAMES.Count; ++i)
		{
			if (GPU_NAMES[i].code == code)
				return GPU_NAMES[i].name;
		}
		// A code with no entry in the table yields an empty string.
		return string.Empty;
	}

	public bool IsCurrentGPU()
	{
		string gpuName = GetGPUNameByCode(gpuCode);
		string deviceName = SystemInfo.graphicsDeviceName;
		deviceName = deviceName.ToLower();
		if (deviceName.Contains(gpuName.ToLower()))
			return true;
		return false;
	}

	public static List<GpuEnumName> GPU_NAMES = new List<GpuEnumName>() 
	{
		new GpuEnumName()
		{
			code = GpuEnumName.GpuCodes.MALI_400,
			name = "mali-400"
		},
		new GpuEnumName()
		{
			code = GpuEnumName.GpuCodes.POWERVR_SGX540,
			name = "sgx 540"
		}
	};
}

[Serializable]
public class RenderMaterialSettings
{
	public Renderer[] renderers;
	public Material material;
	public UnityEngine.Events.UnityEvent onApply;

	public void Apply()
	{
		// onApply below still fires when no material was assigned.
		if (renderers.Length > 0 && material != null) {
			for (int i=0; i<renderers.Length; ++i) {
				renderers[i].sharedMaterial = material;
			}
		}
		onApply.Invoke();
	}
}

public class ChangeSettingsOnGPU : MonoBehaviour 
{
	public GpuSettings[] gpuSettings;

	// Use this for initialization
	void Start () 
	{
		CheckIfNeedsGpuSettings ();
	}

	// checks is GPU need to have custom settings
	private void CheckIfNeedsGpuSettings()
	{
		if (gpuSettings.Length == 0)
			return;
		for (int i=0; i<gpuSettings.Length; ++i) 
		{
			// Only the first matching entry is applied; any later matches are ignored.
			if (gpuSettings[i].IsCurrentGPU()) {
				gpuSettings[i].Apply();
				return;
			}
		}
	}
}
