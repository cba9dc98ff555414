/*
 * Copies property values between objects of the same class by reflection, and clones an object by
 * creating a new instance and copying into it. Both are shallow: referenced objects are shared,
 * not duplicated.
 */
using System;



namespace SDK.General
{
	public sealed class ClassUtil
	{
		public static void Copy<T>(T dst, T src) where T : class
		{
			if (dst == null) {
				return;
			}

			if (src == null) {
				return;
			}

			// Properties come from dst's runtime type and are read from src, so src must be of
			// that type or derive from it.
			foreach (var p in dst.GetType().GetProperties()) {
				if (!p.CanRead || !p.CanWrite) {
					continue;
				}

				var v = p.GetValue(src, null);
				// A null in src leaves dst's value unchanged.
				if (v == null) {
					continue;
				}

				p.SetValue(dst, v, null);
			}
		}

		public static T Clone<T>(T src) where T : class, new()
		{
			if (src == null) {
				return default(T);
			}

			// Built from src's runtime type, which needs a public parameterless constructor, and
			// copied as Object so that all of that type's properties are found.
			var obj = Activator.CreateInstance(src.GetType());

			Copy<Object>(obj, src);

			return (T)obj;
		}
	}
}
