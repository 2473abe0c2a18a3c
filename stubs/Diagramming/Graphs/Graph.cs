// Stand-in for the graph library's Graph, Vertex and Edge, written from the calls of part 025:
// a plain graph that splits into connected components (edges taken as undirected).
using System.Collections.Generic;

namespace MindFusion.Graphs
{
	public class Vertex
	{
		public List<Edge> Edges { get; } = new List<Edge>();
	}

	public class Edge
	{
		public Edge(Vertex origin, Vertex destination)
		{
			Origin = origin;
			Destination = destination;
		}

		public Vertex Origin { get; }
		public Vertex Destination { get; }
	}

	public class Graph
	{
		public List<Vertex> Vertices { get; } = new List<Vertex>();
		public List<Edge> Edges { get; } = new List<Edge>();

		public Vertex AddVertex()
		{
			var vertex = new Vertex();
			Vertices.Add(vertex);
			return vertex;
		}

		public Edge AddEdge(Vertex origin, Vertex destination)
		{
			var edge = new Edge(origin, destination);
			Edges.Add(edge);
			origin.Edges.Add(edge);
			if (destination != origin)
				destination.Edges.Add(edge);
			return edge;
		}

		/// <summary>The connected components, each a graph holding the vertices and edges reachable from one another.</summary>
		public Graph[] GetConnectedComponents()
		{
			var components = new List<Graph>();
			var visited = new HashSet<Vertex>();
			foreach (Vertex start in Vertices)
			{
				if (!visited.Add(start))
					continue;
				var component = new Graph();
				var edges = new HashSet<Edge>();
				var stack = new Stack<Vertex>();
				stack.Push(start);
				while (stack.Count > 0)
				{
					Vertex vertex = stack.Pop();
					component.Vertices.Add(vertex);
					foreach (Edge edge in vertex.Edges)
					{
						if (edges.Add(edge))
							component.Edges.Add(edge);
						Vertex other = edge.Origin == vertex ? edge.Destination : edge.Origin;
						if (visited.Add(other))
							stack.Push(other);
					}
				}
				components.Add(component);
			}
			return components.ToArray();
		}
	}
}
