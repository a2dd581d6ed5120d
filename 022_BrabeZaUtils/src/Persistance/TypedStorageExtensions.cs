/*
 * Builds save and load delegates that persist one selected member of a T through an ITypedStorage,
 * using a key made from T's name and the member name so both delegates for the same selector share
 * a key.
 */
using System;
using System.Linq.Expressions;

namespace BrabeZa.Utils.Persistance
{
    public static class TypedStorageExtensions
    {
        public static Action<T> GetSaveMemberFunc<T, TP>(this ITypedStorage storage, Expression<Func<T, TP>> member)
        {
            var key = GetMemberKey<T, TP>(member.GetMemberInfo());

            // Compiled once, so each call of the returned delegate only runs the getter.
            var getVal = member.Compile();

            // x => storage.Save(key, getVal(x))
            return x => { storage.Save(key, getVal(x)); };
        }

        public static Action<T> GetLoadMemberFunc<T, TP>(this ITypedStorage storage, Expression<Func<T, TP>> member)
        {
            var prop = member.GetMemberInfo();

            var key = GetMemberKey<T, TP>(prop);

            // x => prop.SetValue(x, storage.Load(key))
            return x => { ((System.Reflection.PropertyInfo)prop).SetValue(x, storage.Load<TP>(key)); };
        }

        private static string GetMemberKey<T, TP>(System.Reflection.MemberInfo getMemberInfo)
        {
            return "{0}_{1}".Fmt(typeof(T).Name, getMemberInfo.Name);
        }
    }
}
