// Stand-in for the diagram library's link routing, written from the parts' calls: the router interface,
// the routing options and when routing is triggered.
using System;

namespace MindFusion.Diagramming
{
	/// <summary>When links are routed again.</summary>
	[Flags]
	public enum RerouteLinks
	{
		Never = 0,
		WhenCreated = 2,
		WhileCreating = 8
	}

	/// <summary>Finds a path for a link around the nodes.</summary>
	public interface ILinkRouter
	{
		/// <summary>Sets the link's points to a route; false when none was found.</summary>
		bool RouteLink(DiagramLink link);
	}

	/// <summary>The weights the router pays for a route and when links are routed.</summary>
	public class RoutingOptions
	{
		public RerouteLinks TriggerRerouting { get; set; } = RerouteLinks.WhenCreated;

		/// <summary>Paid for every change of direction.</summary>
		public byte TurnCost { get; set; } = 10;

		/// <summary>Paid for every grid cell the route shares with another link.</summary>
		public byte CrossingCost { get; set; } = 20;

		/// <summary>Paid for every grid cell of the route.</summary>
		public byte LengthCost { get; set; } = 2;

		/// <summary>Paid for every grid cell within NodeVicinitySize of a node.</summary>
		public byte NodeVicinityCost { get; set; } = 5;

		/// <summary>How far from a node its vicinity reaches, in diagram units.</summary>
		public float NodeVicinitySize { get; set; } = 4;

		/// <summary>The size of the routing grid's cells, in diagram units.</summary>
		public float GridSize { get; set; } = 2;

		private Orientation? startOrientation, endOrientation;

		/// <summary>The direction in which routes leave their origin; unset, any.</summary>
		public Orientation StartOrientation
		{
			get { return startOrientation ?? Orientation.Horizontal; }
			set { startOrientation = value; }
		}

		/// <summary>The direction in which routes enter their destination; unset, any.</summary>
		public Orientation EndOrientation
		{
			get { return endOrientation ?? Orientation.Horizontal; }
			set { endOrientation = value; }
		}

		/// <summary>Whether a step in the direction (dx, dy) may leave the origin or enter the destination.</summary>
		internal bool AllowsStep(bool leavesOrigin, bool entersDestination, int dy)
		{
			Orientation step = dy == 0 ? Orientation.Horizontal : Orientation.Vertical;
			return !(leavesOrigin && startOrientation.HasValue && startOrientation.Value != step) &&
				!(entersDestination && endOrientation.HasValue && endOrientation.Value != step);
		}
	}

	public partial class Diagram
	{
		public ILinkRouter LinkRouter { get; set; } = new GridRouter();
		public RoutingOptions RoutingOptions { get; set; } = new RoutingOptions();

		/// <summary>Whether links drawn by the user are routed around the nodes.</summary>
		public bool RouteLinks { get; set; }

		/// <summary>Routes every link again with the current options, in the order they were added.</summary>
		public void RouteAllLinks()
		{
			foreach (DiagramLink link in Links.ToArray())
				link.Route();
			Invalidate();
		}
	}

	public partial class DiagramLink
	{
		/// <summary>Routes the link around the nodes with the diagram's router.</summary>
		public void Route()
		{
			ILinkRouter router = Parent?.LinkRouter;
			if (router != null && Origin != null && Destination != null)
				router.RouteLink(this);
			Invalidate();
		}
	}
}
