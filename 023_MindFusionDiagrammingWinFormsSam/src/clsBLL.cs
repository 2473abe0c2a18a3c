using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using MindFusion.Diagramming;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// The circuit logic. Node types are the toolbox indexes: 0 AND, 1 NAND, 2 NOR, 3 NOT, 4 OR,
    /// 5 XNOR, 6 XOR, 7 CIRCUIT, 8 START0, 9 START1, 10 TERMINATOR. -15 marks "none" in the
    /// transaction table, as in MainForm.
    /// </summary>
    public static class clsBLL
    {
        public const int None = -15;

        /// <summary>The last truth table made by TruthTablePrepare, as text lines.</summary>
        public static string GeneratedTruthTable;

        /// <summary>One row per node: its sources, destination, own id and type, and the values computed.</summary>
        public static DataTable BuildTransactionTable()
        {
            DataTable table = new DataTable("Transactions");
            foreach (string name in new string[] { "FirstSourceID", "SecondSourceID", "FirstSourceType", "SecondSourceType",
                "DestinationID", "DestinationType", "CurrentID", "CurrentType", "OutputResult", "FirstInput", "SecondInput" })
            {
                table.Columns.Add(name, typeof(int));
            }
            table.Columns.Add("BoxText", typeof(string));
            table.Columns.Add("StarterID", typeof(int));
            return table;
        }

        /// <summary>Number of inputs of a node type: two for the binary gates, one for NOT and TERMINATOR.</summary>
        public static int InputsOf(int type)
        {
            switch (type)
            {
                case 0: case 1: case 2: case 4: case 5: case 6: return 2;
                case 3: case 10: return 1;
                case 7: case 8: case 9: return 0;
                default: return -1;
            }
        }

        /// <summary>Number of outputs: one for every type but TERMINATOR.</summary>
        public static int OutputsOf(int type)
        {
            return type == 10 ? 0 : (type >= 0 && type < 10 ? 1 : -1);
        }

        public static bool IsBoxProperlyLinked(int type, int inCount, int outCount)
        {
            return inCount == InputsOf(type) && outCount == OutputsOf(type);
        }

        /// <summary>Input points evenly down the left side (blue), the output in the middle of the right side (red).</summary>
        public static AnchorPattern CreatePattern(int type)
        {
            List<AnchorPoint> points = new List<AnchorPoint>();
            int inputs = InputsOf(type);
            for (int i = 0; i < inputs; i++)
            {
                points.Add(new AnchorPoint(0, 100f * (i + 1) / (inputs + 1), true, false, Color.Blue, 0));
            }
            if (OutputsOf(type) == 1)
            {
                points.Add(new AnchorPoint(100, 50, false, true, Color.Red, 0));
            }
            return new AnchorPattern(points.ToArray());
        }

        /// <summary>The output of a gate for inputs 0 or 1 (b is ignored by NOT).</summary>
        public static int Gate(int type, int a, int b)
        {
            switch (type)
            {
                case 0: return a & b;
                case 1: return 1 - (a & b);
                case 2: return 1 - (a | b);
                case 3: return 1 - a;
                case 4: return a | b;
                case 5: return 1 - (a ^ b);
                case 6: return a ^ b;
                default: throw new ArgumentException("Not a gate: " + type);
            }
        }

        /// <summary>
        /// The output of a saved circuit (loaded into the diagram): a row per node as MainForm builds
        /// them, then the value at its TERMINATOR; None when a node is badly linked.
        /// </summary>
        public static int circuitCalculator(ref Diagram circuit)
        {
            DataTable table = BuildTransactionTable();
            foreach (DiagramNode node in circuit.Nodes)
            {
                string[] typeNID = node.Tag == null ? new string[0] : node.Tag.ToString().Split('|');
                if (typeNID.Length < 2)
                {
                    continue;
                }
                int type = Convert.ToInt32(typeNID[0]);
                if (!IsBoxProperlyLinked(type, node.IncomingLinks.Count, node.OutgoingLinks.Count))
                {
                    return None;
                }
                DataRow dr = table.NewRow();
                for (int i = 0; i < 2; i++)
                {
                    string prefix = i == 0 ? "First" : "Second";
                    string[] source = i < node.IncomingLinks.Count ? node.IncomingLinks[i].Origin.Tag.ToString().Split('|') : null;
                    dr[prefix + "SourceID"] = source != null ? Convert.ToInt32(source[1]) : None;
                    dr[prefix + "SourceType"] = source != null ? Convert.ToInt32(source[0]) : None;
                }
                string[] destination = node.OutgoingLinks.Count > 0 ? node.OutgoingLinks[0].Destination.Tag.ToString().Split('|') : null;
                dr["DestinationID"] = destination != null ? Convert.ToInt32(destination[1]) : None;
                dr["DestinationType"] = destination != null ? Convert.ToInt32(destination[0]) : None;
                dr["CurrentID"] = Convert.ToInt32(typeNID[1]);
                dr["CurrentType"] = type;
                dr["OutputResult"] = None;
                dr["FirstInput"] = None;
                dr["SecondInput"] = None;
                dr["BoxText"] = node.Text;
                if (type == 8 || type == 9)
                {
                    dr["StarterID"] = Convert.ToInt32(node.Text.Substring(0, node.Text.IndexOf(':')));
                }
                if (type == 7)
                {
                    Diagram inner = new Diagram();
                    inner.LoadFromFile(node.Text);
                    dr["OutputResult"] = circuitCalculator(ref inner);
                }
                table.Rows.Add(dr);
            }
            return CircuitResultBuilder(ref table);
        }

        /// <summary>
        /// Evaluates the circuit from the START values through the gates to the TERMINATOR, filling
        /// each row's inputs and OutputResult. Returns the TERMINATOR's value, or None when there is
        /// no TERMINATOR or its value depends on a loop.
        /// </summary>
        public static int CircuitResultBuilder(ref DataTable dT)
        {
            return Evaluate(dT, null);
        }

        /// <summary>An empty table; TruthTablePrepare adds a column per input and the Output column.</summary>
        public static DataTable BuildTruthTable()
        {
            GeneratedTruthTable = null;
            return new DataTable("TruthTable");
        }

        /// <summary>
        /// Fills the truth table with one row per combination of the START inputs (ordered by their
        /// numbers, the first input being the most significant) and the circuit's output, sets
        /// GeneratedTruthTable to the same table as text, and returns the number of inputs.
        /// </summary>
        public static int TruthTablePrepare(ref DataTable dT, ref DataTable truthTable)
        {
            List<DataRow> starters = new List<DataRow>();
            foreach (DataRow row in dT.Rows)
            {
                int type = (int)row["CurrentType"];
                if (type == 8 || type == 9)
                {
                    starters.Add(row);
                }
            }
            starters.Sort(delegate(DataRow a, DataRow b)
            {
                int byNumber = ((int)a["StarterID"]).CompareTo((int)b["StarterID"]);
                return byNumber != 0 ? byNumber : ((int)a["CurrentID"]).CompareTo((int)b["CurrentID"]);
            });

            StringBuilder text = new StringBuilder();
            foreach (DataRow starter in starters)
            {
                string name = "Input " + starter["StarterID"];
                if (truthTable.Columns.Contains(name))
                {
                    name += " #" + starter["CurrentID"];
                }
                truthTable.Columns.Add(name, typeof(int));
                text.Append(name).Append("  ");
            }
            truthTable.Columns.Add("Output", typeof(int));
            text.Append("| Output").AppendLine();

            int n = starters.Count;
            for (int combination = 0; combination < (1 << n); combination++)
            {
                Dictionary<int, int> values = new Dictionary<int, int>();
                DataRow line = truthTable.NewRow();
                for (int k = 0; k < n; k++)
                {
                    int value = (combination >> (n - 1 - k)) & 1;
                    values[(int)starters[k]["CurrentID"]] = value;
                    line[k] = value;
                    text.Append(value.ToString().PadRight(truthTable.Columns[k].ColumnName.Length + 2));
                }
                int output = Evaluate(dT, values);
                line[n] = output;
                truthTable.Rows.Add(line);
                text.Append("| ").Append(output).AppendLine();
            }

            // Leave the transaction table holding the circuit's own values.
            Evaluate(dT, null);
            GeneratedTruthTable = text.ToString();
            return n;
        }

        /// <summary>Evaluates with the START values given by node id, or by their type when none are given.</summary>
        private static int Evaluate(DataTable dT, Dictionary<int, int> startValues)
        {
            Dictionary<int, DataRow> rows = new Dictionary<int, DataRow>();
            DataRow terminator = null;
            foreach (DataRow row in dT.Rows)
            {
                rows[(int)row["CurrentID"]] = row;
                int type = (int)row["CurrentType"];
                if (type != 7)
                {
                    row["OutputResult"] = None;
                }
                row["FirstInput"] = None;
                row["SecondInput"] = None;
                if (type == 10)
                {
                    terminator = row;
                }
            }
            if (terminator == null)
            {
                return None;
            }
            return ValueOf(terminator, rows, startValues, new HashSet<int>());
        }

        private static int ValueOf(DataRow row, Dictionary<int, DataRow> rows, Dictionary<int, int> startValues, HashSet<int> visiting)
        {
            int type = (int)row["CurrentType"];
            int output = (int)row["OutputResult"];
            if (output != None || type == 7)
            {
                return output;
            }
            if (!visiting.Add((int)row["CurrentID"]))
            {
                return None;                                    // a loop: no value
            }

            if (type == 8 || type == 9)
            {
                output = startValues != null ? startValues[(int)row["CurrentID"]] : type - 8;
            }
            else
            {
                int first = SourceValue(row, "FirstSourceID", rows, startValues, visiting);
                int second = InputsOf(type) == 2 ? SourceValue(row, "SecondSourceID", rows, startValues, visiting) : 0;
                row["FirstInput"] = first;
                if (InputsOf(type) == 2)
                {
                    row["SecondInput"] = second;
                }
                if (first == None || second == None)
                {
                    output = None;
                }
                else
                {
                    output = type == 10 ? first : Gate(type, first, second);
                }
            }
            row["OutputResult"] = output;
            return output;
        }

        private static int SourceValue(DataRow row, string column, Dictionary<int, DataRow> rows, Dictionary<int, int> startValues, HashSet<int> visiting)
        {
            DataRow source;
            if (row[column] == DBNull.Value || !rows.TryGetValue((int)row[column], out source))
            {
                return None;
            }
            return ValueOf(source, rows, startValues, visiting);
        }
    }
}
