// Stand-ins for packages the game's files import and do not use: empty namespaces.
namespace Net.UnityCoder.Examples { }
namespace App42Examples.GameScene { }
