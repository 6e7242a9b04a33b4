/*
 * Holds one tagged value of a choice of Unity and primitive types for serialization. Each typed
 * property setter stores its own field and records the matching UIValueType in TypeFilled. Value
 * then returns, as an object, whichever field the last setter wrote. Every field is marked
 * SerializeField, so the stored value and tag persist with the owning object.
 */
using UnityEngine;
using WelbeVel.UI;

namespace WelbeVel.Events
{
	[System.Serializable]
	public class MetaData {

		/// <summary>
		/// The tag of the most recent setter. Value returns null when the tag matches no case
		/// below.
		/// </summary>
		[SerializeField]
		private UIValueType typeFilled;
		[SerializeField]
		private int intType;
		[SerializeField]
		private float floatType;
		[SerializeField]
		private double doubleType;
		[SerializeField]
		private string stringType;
		/// <summary>
		/// Object here is UnityEngine.Object, since only UnityEngine is imported, so this field
		/// holds Unity objects such as assets or components.
		/// </summary>
		[SerializeField]
		private Object objectType;
		[SerializeField]
		private Vector2 vector2Type;
		[SerializeField]
		private Vector3 vector3Type;
		[SerializeField]
		private Vector4 vector4Type;
		[SerializeField]
		private Transform transformType;
		[SerializeField]
		private GameObject gameObjectType;
		[SerializeField]
		private Color colorType;
		[SerializeField]
		private bool boolType;
		[SerializeField]
		private System.Enum enumerationType;

		/// <summary>
		/// Each setter overwrites the tag, but the other fields keep their values. Setting IntType
		/// to 5 and then StringType to "a" makes Value return "a", while IntType still reads 5.
		/// </summary>
		public int IntType {
			get
			{
				return intType;
			}

			set
			{
				intType = value;
				TypeFilled = UIValueType.Int;
			}
		}

		public float FloatType
		{
			get
			{
				return floatType;
			}

			set
			{
				floatType = value;
				TypeFilled = UIValueType.Float;
			}
		}

		public double DoubleType
		{
			get
			{
				return doubleType;
			}

			set
			{
				doubleType = value;
				TypeFilled = UIValueType.Double;
			}
		}

		public string StringType
		{
			get
			{
				return stringType;
			}

			set
			{
				stringType = value;
				TypeFilled = UIValueType.String;
			}
		}

		public Object ObjectType
		{
			get
			{
				return objectType;
			}

			set
			{
				objectType = value;
				TypeFilled = UIValueType.Object;
			}
		}

		public Vector2 Vector2Type
		{
			get
			{
				return vector2Type;
			}

			set
			{
				vector2Type = value;
				TypeFilled = UIValueType.Vector2;
			}
		}

		public Vector3 Vector3Type
		{
			get
			{
				return vector3Type;
			}

			set
			{
				vector3Type = value;
				TypeFilled = UIValueType.Vector3;
			}
		}

		public Vector4 Vector4Type
		{
			get
			{
				return vector4Type;
			}

			set
			{
				vector4Type = value;
				TypeFilled = UIValueType.Vector4;
			}
		}

		public Transform TransformType
		{
			get
			{
				return transformType;
			}

			set
			{
				transformType = value;
				TypeFilled = UIValueType.Transform;
			}
		}

		public GameObject GameObjectType
		{
			get
			{
				return gameObjectType;
			}

			set
			{
				gameObjectType = value;
				TypeFilled = UIValueType.GameObject;
			}
		}

		public Color ColorType
		{
			get
			{
				return colorType;
			}

			set
			{
				colorType = value;
				TypeFilled = UIValueType.Color;
			}
		}

		public bool BoolType
		{
			get
			{
				return boolType;
			}

			set
			{
				boolType = value;
				TypeFilled = UIValueType.Boolean;
			}
		}

		public System.Enum EnumerationType
		{
			get
			{
				return enumerationType;
			}

			set
			{
				enumerationType = value;
				TypeFilled = UIValueType.Enum;
			}
		}

        /// <summary>
        /// The setter is private, so only the typed property setters above can change the tag.
        /// </summary>
        public UIValueType TypeFilled
        {
            get
            {
                return typeFilled;
            }

            private set
            {
                typeFilled = value;
            }
        }

        /// <summary>
        /// Value types such as int, Color or Vector3 come back boxed, so callers must cast to the
        /// exact type, for example (int)meta.Value.
        /// </summary>
        public object Value
		{
			get{
				object value=null;
				switch(typeFilled){
					case UIValueType.Int:
						value=intType;
						break;
					case UIValueType.String:
						value=stringType;
						break;
					case UIValueType.Float:
						value=floatType;
						break;
					case UIValueType.Double:
						value=doubleType;
						break;
					case UIValueType.Object:
						value=objectType;
						break;
					case UIValueType.GameObject:
						value=gameObjectType;
						break;
					case UIValueType.Transform:
						value=transformType;
						break;
					case UIValueType.Vector2:
						value=vector2Type;
						break;
					case UIValueType.Vector3:
						value=vector3Type;
						break;
					case UIValueType.Vector4:
						value=vector4Type;
						break;
					case UIValueType.Color:
						value=colorType;
						break;
					case UIValueType.Boolean:
						value=boolType;
						break;
					case UIValueType.Enum:
						value=enumerationType;
						break;
					
				}
				return value;
			}
		}
	}
}
