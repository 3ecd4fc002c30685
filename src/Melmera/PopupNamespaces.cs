// InterfaceTutorial*.cs import these namespaces; no type of theirs is used, so they stay empty.
namespace Melmera.Popup
{
}

namespace Popup
{
}
