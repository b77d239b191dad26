// Stands in for Google Play Games for Unity (GooglePlayGames.BasicApi.PlayGamesClientConfiguration):
// a plain configuration made by its Builder.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
