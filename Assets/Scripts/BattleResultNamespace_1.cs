// Only a `using` names this namespace of the game's.
namespace BattleResultNamespace_1
{
}
