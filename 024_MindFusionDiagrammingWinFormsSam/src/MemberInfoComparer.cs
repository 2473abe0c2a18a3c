/*
 * Sorts reflected members by name with an invariant-culture Comparer, ranking constructors by
 * their declaring type's name so they sort together with that type's members.
 */
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram
{
    public class MemberInfoComparer : IComparer
    {
        private Comparer _comparer;

        public MemberInfoComparer()
        {
            _comparer = new Comparer(CultureInfo.InvariantCulture);
        }

        public int Compare(object x, object y)
        {
            // An argument that is not a MemberInfo becomes null here, and reading its Name then
            // throws.
            MemberInfo m1 = x as MemberInfo;
            MemberInfo m2 = y as MemberInfo;

            string s1 = m1.Name;
            if (m1.MemberType == MemberTypes.Constructor)
                s1 = m1.DeclaringType.Name;

            string s2 = m2.Name;
            if (m2.MemberType == MemberTypes.Constructor)
                s2 = m2.DeclaringType.Name;

            return _comparer.Compare(s1, s2);
        }
    }
}
