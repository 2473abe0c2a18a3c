/*
 * Holds a shared table of ten colours in a static array. initializeArrayOfColors has to run before
 * arrColors is read, because until then the field is null.
 */
using System.Drawing;
using MindFusion.Diagramming;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates 
{
    /// <summary>
    /// Summary description for clsFormLogic.
    /// </summary>
    public class clsFormLogic
    {
        /// <summary>
        /// Indexes 0 to 9 are valid after initialization. Calling the initializer again replaces
        /// the whole array, so earlier changes to entries are lost.
        /// </summary>
        public static System.Drawing.Color[] arrColors;

        /// <summary>
        /// Allocates arrColors with ten elements and assigns slots 0 to 9.
        /// </summary>
        public static void initializeArrayOfColors()
        {
            arrColors = new System.Drawing.Color[10];
            arrColors[0] = System.Drawing.Color.Blue;
            arrColors[1] = System.Drawing.Color.Red;
            arrColors[2] = System.Drawing.Color.Green;
            arrColors[3] = System.Drawing.Color.Yellow;
            arrColors[4] = System.Drawing.Color.Gray;
            arrColors[5] = System.Drawing.Color.Orange;
            arrColors[6] = System.Drawing.Color.LightGreen;
            arrColors[7] = System.Drawing.Color.Pink;
            arrColors[8] = System.Drawing.Color.BlanchedAlmond;
            arrColors[9] = System.Drawing.Color.Brown;
            
        }

    }
}
