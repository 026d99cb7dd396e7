// Stand-in for Unity's script attributes (the engine is not available here): SerializeField is read by the stand-in's Instantiate and placeholders; the rest are inspector or editor markers, and RPC marks Photon-callable methods.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	/// <summary>The legacy networking attribute that Photon classic (PUN 1.x) uses to mark RPC methods.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }
}
