using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Result of the last turbo device discovery of a drive: one entry per device, keyed by the
	/// device's domain (the drive's own domain stands for the cloud), and when it ran.
	/// </summary>
	public class TurboDiscoveryDetails
	{
		[JsonProperty(PropertyName = "details")]
		public Dictionary<string, TurboDiscoveryDetail> Details { get; set; }

		[JsonProperty(PropertyName = "lastTime")]
		public DateTime LastTime { get; set; }
	}

	public class TurboDiscoveryDetail
	{
		[JsonProperty(PropertyName = "hostname")]
		public string Hostname { get; set; }

		/// <summary>
		/// True for the device the drive currently goes through, whatever its health.
		/// </summary>
		[JsonProperty(PropertyName = "connected")]
		public bool Connected { get; set; }

		[JsonProperty(PropertyName = "health")]
		public TurboDeviceStatus Health { get; set; }

		/// <summary>
		/// Null when the device was never pinged.
		/// </summary>
		[JsonProperty(PropertyName = "latencyMetric")]
		public TurboLatencyMetric LatencyMetric { get; set; }
	}

	/// <summary>
	/// Property names follow the JSON keys as they are.
	/// </summary>
	public class TurboLatencyMetric
	{
		/// <summary>
		/// Average ping in milliseconds.
		/// </summary>
		[JsonProperty(PropertyName = "pingAverageTime")]
		public decimal pingAverageTime { get; set; }
	}
}
