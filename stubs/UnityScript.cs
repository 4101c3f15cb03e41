// Replacement for Unity's UnityScript runtime (Boo.Lang.Runtime and UnityScript.Lang), which
// MazeGenerator_script and UI_script were compiled against: only the members they call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value)
		{
			return System.Convert.ToInt32(value);
		}

		public static int NormalizeArrayIndex(System.Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}

		public static void SetProperty(object target, string name, object value)
		{
			target.GetType().GetProperty(name).SetValue(target, value);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			// Only subtraction is handled, on doubles; Boo's runtime dispatches any binary
			// operator on the operands' types.
			if (operatorName == "op_Subtraction")
			{
				return System.Convert.ToDouble(lhs) - System.Convert.ToDouble(rhs);
			}
			throw new System.MissingMethodException(operatorName);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		private object[] items;

		public Array(int length)
		{
			items = new object[length];
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}
	}
}
