// Stand-in for the layout library's graph partitioning, written from the parts' calls: Louvain community
// detection splits a graph into groups of nodes that are linked much more among themselves than outside.
using System.Collections.Generic;
using System.Linq;

namespace MindFusion.Layout
{
	public enum PartitionMethod
	{
		Louvain
	}

	internal static class Partition
	{
		/// <summary>The community of each of the nodes 0..count-1, numbered from 0, for undirected
		/// weighted edges. Nodes move to the neighbouring community that raises the modularity most until
		/// none moves; then each community becomes one node and the same is done again.</summary>
		public static int[] Louvain(int count, IEnumerable<KeyValuePair<int, int>> edges)
		{
			// adjacency[i][j]: weight between i and j; a self loop holds twice the weight inside the node.
			var adjacency = new Dictionary<int, double>[count];
			for (int i = 0; i < count; i++)
				adjacency[i] = new Dictionary<int, double>();
			foreach (KeyValuePair<int, int> e in edges)
			{
				Add(adjacency[e.Key], e.Value, 1);
				Add(adjacency[e.Value], e.Key, 1);
			}
			int[] result = Enumerable.Range(0, count).ToArray();
			while (true)
			{
				int n = adjacency.Length;
				double[] degree = adjacency.Select(a => a.Values.Sum()).ToArray();
				double twiceTotal = degree.Sum();
				if (twiceTotal == 0)
					break;
				int[] community = Enumerable.Range(0, n).ToArray();
				double[] communityDegree = (double[])degree.Clone();
				bool movedAny = false, moved = true;
				while (moved)
				{
					moved = false;
					for (int i = 0; i < n; i++)
					{
						int own = community[i];
						communityDegree[own] -= degree[i];
						var toCommunity = new Dictionary<int, double>();
						foreach (KeyValuePair<int, double> a in adjacency[i])
							if (a.Key != i)
								Add(toCommunity, community[a.Key], a.Value);
						double ownWeight;
						toCommunity.TryGetValue(own, out ownWeight);
						int best = own;
						double bestGain = ownWeight - communityDegree[own] * degree[i] / twiceTotal;
						foreach (KeyValuePair<int, double> c in toCommunity)
						{
							double gain = c.Value - communityDegree[c.Key] * degree[i] / twiceTotal;
							if (gain > bestGain + 1e-9)
							{
								best = c.Key;
								bestGain = gain;
							}
						}
						communityDegree[best] += degree[i];
						if (best != own)
						{
							community[i] = best;
							moved = movedAny = true;
						}
					}
				}
				if (!movedAny)
					break;

				// Number the communities from 0 and join each into one node.
				var number = new Dictionary<int, int>();
				foreach (int c in community)
					if (!number.ContainsKey(c))
						number[c] = number.Count;
				for (int i = 0; i < count; i++)
					result[i] = number[community[result[i]]];
				var joined = new Dictionary<int, double>[number.Count];
				for (int c = 0; c < joined.Length; c++)
					joined[c] = new Dictionary<int, double>();
				for (int i = 0; i < n; i++)
					foreach (KeyValuePair<int, double> a in adjacency[i])
						Add(joined[number[community[i]]], number[community[a.Key]], a.Value);
				adjacency = joined;
			}
			return result;
		}

		private static void Add(Dictionary<int, double> weights, int key, double value)
		{
			double old;
			weights.TryGetValue(key, out old);
			weights[key] = old + value;
		}
	}
}
