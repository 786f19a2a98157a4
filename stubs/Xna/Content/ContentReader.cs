// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentReader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>
	/// Reads an asset's text form, one value a line. The BinaryReader reads are line-based here:
	/// ReadString takes a line (a literal \n in it is a line break), ReadInt32, ReadInt64, ReadSingle and
	/// ReadDouble parse a line in the invariant culture, ReadBoolean takes <c>true</c> or <c>false</c>, and
	/// ReadVector2 takes <c>x y</c>. ReadObject first takes a line naming the type, then that type's value:
	/// <list type="bullet">
	/// <item><c>null</c> alone; <c>string int long float double bool Vector2</c> as the reads above;
	/// <c>Rectangle</c> then <c>x y width height</c>;</item>
	/// <item><c>List</c> then a count line and each element by ReadObject; <c>Dictionary</c> then a count line
	/// and each key and value by ReadObject in turn;</item>
	/// <item><c>Texture2D</c> then <c>width height</c>; <c>SpriteFont</c> then <c>lineSpacing charWidth</c>;
	/// <c>Effect</c> or <c>SoundEffect</c> alone (textures and effects take the asset's name);</item>
	/// <item>else the full name of a class, read by the ContentTypeReader of that class or of its nearest
	/// base class that has one.</item>
	/// </list>
	/// </summary>
	public sealed class ContentReader : BinaryReader
	{
		/// <summary>The readers of every ContentTypeReader subclass, by the type they read.</summary>
		private static readonly Lazy<Dictionary<Type, Func<ContentReader, object>>> readers =
			new Lazy<Dictionary<Type, Func<ContentReader, object>>>(findReaders);

		private readonly TextReader text;
		private readonly string assetName;

		internal ContentReader(TextReader text, string assetName) : base(Stream.Null)
		{
			this.text = text;
			this.assetName = assetName;
		}

		/// <summary>Reads a type line and then a value of that type; <c>null</c> gives the default of T.</summary>
		public T ReadObject<T>()
		{
			object value = readObject(typeof(T));
			return value == null ? default(T) : (T)value;
		}

		public override string ReadString()
		{
			return line().Replace("\\n", "\n");
		}

		public override int ReadInt32()
		{
			return int.Parse(line(), CultureInfo.InvariantCulture);
		}

		public override long ReadInt64()
		{
			return long.Parse(line(), CultureInfo.InvariantCulture);
		}

		public override float ReadSingle()
		{
			return float.Parse(line(), CultureInfo.InvariantCulture);
		}

		public override double ReadDouble()
		{
			return double.Parse(line(), CultureInfo.InvariantCulture);
		}

		public override bool ReadBoolean()
		{
			return bool.Parse(line());
		}

		public Vector2 ReadVector2()
		{
			string[] xy = words(2);
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}

		/// <summary>Reads the value named by the next line; <paramref name="wanted"/> gives List and Dictionary their element types.</summary>
		private object readObject(Type wanted)
		{
			string name = line().Trim();
			string[] w;
			switch (name)
			{
				case "null": return null;
				case "string": return ReadString();
				case "int": return ReadInt32();
				case "long": return ReadInt64();
				case "float": return ReadSingle();
				case "double": return ReadDouble();
				case "bool": return ReadBoolean();
				case "Vector2": return ReadVector2();
				case "Rectangle":
					w = words(4);
					return new Rectangle(number(w[0]), number(w[1]), number(w[2]), number(w[3]));
				case "Texture2D":
					w = words(2);
					return new Texture2D(null, number(w[0]), number(w[1]));
				case "SpriteFont":
					w = words(2);
					return new SpriteFont(number(w[0]), float.Parse(w[1], CultureInfo.InvariantCulture));
				case "Effect": return new Effect();
				case "SoundEffect": return new SoundEffect(assetName);
				case "List":
				{
					Type[] of = typeArguments(wanted, typeof(List<>), 1);
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(of));
					for (int i = ReadInt32(); i > 0; i--)
						list.Add(readObject(of[0]));
					return list;
				}
				case "Dictionary":
				{
					Type[] of = typeArguments(wanted, typeof(Dictionary<,>), 2);
					IDictionary dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(of));
					for (int i = ReadInt32(); i > 0; i--)
						dictionary.Add(readObject(of[0]), readObject(of[1]));
					return dictionary;
				}
			}
			Type type = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? assembly.GetType(name);
			for (; type != null; type = type.BaseType)
			{
				Func<ContentReader, object> read;
				if (readers.Value.TryGetValue(type, out read))
					return read(this);
			}
			throw new ContentLoadException("No ContentTypeReader for \"" + name + "\" in \"" + assetName + "\".");
		}

		/// <summary>The type arguments of <paramref name="wanted"/> if it is <paramref name="generic"/>, else objects.</summary>
		private static Type[] typeArguments(Type wanted, Type generic, int count)
		{
			if (wanted.IsGenericType && wanted.GetGenericTypeDefinition() == generic)
				return wanted.GetGenericArguments();
			return Array.ConvertAll(new Type[count], t => typeof(object));
		}

		private static int number(string word)
		{
			return int.Parse(word, CultureInfo.InvariantCulture);
		}

		/// <summary>The next line split at white space, which must give <paramref name="count"/> words.</summary>
		private string[] words(int count)
		{
			string[] w = line().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length != count)
				throw new FormatException("Expected " + count + " values on a line of \"" + assetName + "\".");
			return w;
		}

		private string line()
		{
			string s = text.ReadLine();
			if (s == null)
				throw new EndOfStreamException("Unexpected end of \"" + assetName + "\".");
			return s;
		}

		/// <summary>
		/// Makes one instance of every ContentTypeReader subclass in the loaded assemblies that use this one.
		/// </summary>
		private static Dictionary<Type, Func<ContentReader, object>> findReaders()
		{
			Dictionary<Type, Func<ContentReader, object>> found = new Dictionary<Type, Func<ContentReader, object>>();
			AssemblyName own = typeof(ContentReader).Assembly.GetName();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.GetName().Name != own.Name && !Array.Exists(assembly.GetReferencedAssemblies(), n => n.Name == own.Name))
					continue;
				foreach (Type type in assembly.GetTypes())
				{
					if (type.IsAbstract || type.ContainsGenericParameters)
						continue;
					for (Type b = type.BaseType; b != null; b = b.BaseType)
					{
						if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(ContentTypeReader<>))
						{
							MethodInfo read = b.GetMethod("read", BindingFlags.Instance | BindingFlags.NonPublic);
							found[b.GetGenericArguments()[0]] = read.CreateDelegate<Func<ContentReader, object>>(Activator.CreateInstance(type));
							break;
						}
					}
				}
			}
			return found;
		}
	}
}
