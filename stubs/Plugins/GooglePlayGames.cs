// Stand-in for the Google Play Games plugin: only its namespaces are imported.
namespace GooglePlayGames
{
}

namespace GooglePlayGames.BasicApi
{
}
