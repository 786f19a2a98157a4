/*
 * Loads the Newspapers asset from Content through a ContentManager, as the game does, and checks
 * its key order and some entries' fields.
 */
using System.Collections.Generic;
using CloverLibrary.Newspapers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace Clover.Tests
{
	/// <summary>Content loading as the game does it, on the shipped content.</summary>
	public class ContentTests
	{
		[Fact]
		public void newspapersLoadAsCloverGameLoadsThem()
		{
			Dictionary<string, Newspaper> newspapers = new ContentManager(new GameServiceContainer()) { RootDirectory = "Content" }.Load<Dictionary<string, Newspaper>>("Newspapers");

			// Equal compares the keys in enumeration order, so the asset's entry order is checked
			// too.
			Assert.Equal(new[] { "Harbour", "Fair", "Storm" }, newspapers.Keys);
			Assert.Equal("Summer", newspapers["Fair"].Date);
			Assert.Equal(2, newspapers["Fair"].OrderIndex);
			Assert.Equal("A storm blows the church bell down.", newspapers["Storm"].Story);
		}
	}
}
