// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.Effect and the types reached through it.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Shader that changes nothing: one technique of one pass, and parameters by name.
	/// </summary>
	public class Effect
	{
		/// <summary>Made by the content reader from an effect asset.</summary>
		internal Effect()
		{
			Parameters = new EffectParameterCollection();
			CurrentTechnique = new EffectTechnique();
		}

		public EffectParameterCollection Parameters { get; private set; }

		public EffectTechnique CurrentTechnique { get; private set; }

		public void Begin()
		{
		}

		public void End()
		{
		}
	}

	/// <summary>An effect's parameters by name; the first use of a name makes it.</summary>
	public class EffectParameterCollection
	{
		private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

		internal EffectParameterCollection()
		{
		}

		public EffectParameter this[string name]
		{
			get
			{
				EffectParameter parameter;
				if (!parameters.TryGetValue(name, out parameter))
				{
					parameter = new EffectParameter();
					parameters.Add(name, parameter);
				}
				return parameter;
			}
		}
	}

	/// <summary>One shader parameter; the value set changes nothing.</summary>
	public class EffectParameter
	{
		internal EffectParameter()
		{
		}

		public void SetValue(float value)
		{
		}
	}

	/// <summary>A technique with one pass.</summary>
	public class EffectTechnique
	{
		internal EffectTechnique()
		{
			Passes = new EffectPassCollection();
		}

		public EffectPassCollection Passes { get; private set; }
	}

	/// <summary>A technique's passes: one.</summary>
	public class EffectPassCollection
	{
		private readonly EffectPass pass = new EffectPass();

		internal EffectPassCollection()
		{
		}

		public int Count
		{
			get { return 1; }
		}

		public EffectPass this[int index]
		{
			get { return pass; }
		}
	}

	/// <summary>One pass; drawing between Begin and End is drawn unchanged.</summary>
	public class EffectPass
	{
		internal EffectPass()
		{
		}

		public void Begin()
		{
		}

		public void End()
		{
		}
	}
}
