/// <summary>
/// The game's entity classes; ScrollBar names the namespace and uses none of them.
/// </summary>
namespace Entity
{
}
