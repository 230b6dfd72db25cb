using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void NewPlayerIsAskedToAgreeToTheTerms()
		{
			Play.NewPlayer();
			string sOut = Play.Run( "wait 3", "screen" );
			Assert.Contains( "scene loaded : eTermsViewPopup", sOut );
		}
	}
}
