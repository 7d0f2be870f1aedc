// Stand-in for HOTween (Holoville): only its namespaces are imported.
namespace Holoville.HOTween
{
}

namespace Holoville.HOTween.Plugins
{
}

namespace Holoville.HOTween.Plugins.Core
{
}
