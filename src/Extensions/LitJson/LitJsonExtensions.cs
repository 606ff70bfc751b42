/*
 * Writes a Transform's local position, rotation and scale to a LitJson JsonWriter as a "transform"
 * property, keeping only the parts that differ from their defaults.
 */
using LitJson;
using UnityEngine;

namespace BRIREVAN.Extensions.LitJson
{
	public static class LitJsonExtensions
    {
		#region JsonWriter
		public static void WriteTransform(this JsonWriter writer, Transform transform)
		{
			// With position zero, rotation identity and scale one, nothing is written, not even
			// the property name, so readers must treat a missing transform as the default. Unity's
			// == on vectors and quaternions is approximate, so tiny offsets also count as default.
			if ((transform.localPosition == Vector3.zero) && (transform.localRotation == Quaternion.identity) && (transform.localScale == Vector3.one))
			{
				return;
			}

			// Must be called while the writer is inside an object, since it emits a property name
			// followed by a nested object.
			writer.WritePropertyName("transform");
			writer.WriteObjectStart();

			if (transform.localPosition != Vector3.zero)
			{
				writer.WritePropertyName("position");

				writer.WriteObjectStart();
					writer.WritePropertyName("x");
					writer.Write(transform.localPosition.x);
					writer.WritePropertyName("y");
					writer.Write(transform.localPosition.y);
					writer.WritePropertyName("z");
					writer.Write(transform.localPosition.z);
				writer.WriteObjectEnd();
			}
			if (transform.localRotation != Quaternion.identity)
			{
				writer.WritePropertyName("rotation");

				// Rotation is stored as the raw quaternion components x, y, z, w, not as Euler
				// angles.
				writer.WriteObjectStart();
					writer.WritePropertyName("x");
					writer.Write(transform.localRotation.x);
					writer.WritePropertyName("y");
					writer.Write(transform.localRotation.y);
					writer.WritePropertyName("z");
					writer.Write(transform.localRotation.z);
					writer.WritePropertyName("w");
					writer.Write(transform.localRotation.w);
				writer.WriteObjectEnd();
			}
			if (transform.localScale != Vector3.one)
			{
				writer.WritePropertyName("scale");

				writer.WriteObjectStart();
					writer.WritePropertyName("x");
					writer.Write(transform.localScale.x);
					writer.WritePropertyName("y");
					writer.Write(transform.localScale.y);
					writer.WritePropertyName("z");
					writer.Write(transform.localScale.z);
				writer.WriteObjectEnd();
			}

			writer.WriteObjectEnd();
		}
		#endregion
    }
}
