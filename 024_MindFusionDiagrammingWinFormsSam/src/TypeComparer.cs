/*
 * Sorts types by kind (classes, then interfaces, value types and delegates, with anything else
 * last) and by invariant-culture name within a kind. Compare ranks both types through GetPriority
 * and compares names only when the ranks tie.
 */
using System;
using System.Collections;
using System.Globalization;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram
{
    public class TypeComparer : IComparer
    {
        private Comparer _comparer;

        public TypeComparer()
        {
            _comparer = new Comparer(CultureInfo.InvariantCulture);
        }

        public int Compare(object x, object y)
        {
            Type t1 = x as Type;
            Type t2 = y as Type;

            int p1 = GetPriority(t1);
            int p2 = GetPriority(t2);

            if (p1 < p2)
                return -1;
            else if (p1 > p2)
                return 1;

            return _comparer.Compare(t1.Name, t2.Name);
        }

        private int GetPriority(Type type)
        {
            if (type.IsClass)
            {
                // Delegate types also report IsClass, so they are split off here and rank 3, after
                // value types.
                if (type.IsSubclassOf(typeof(Delegate)))
                    return 3;

                return 0;
            }

            if (type.IsInterface)
                return 1;

            if (type.IsValueType)
                return 2;

            return 4;
        }
    }
}
