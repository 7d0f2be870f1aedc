// Stand-in for Arabic Support for Unity: only its namespace is imported.
namespace ArabicSupport
{
}
