// The host's part, through the stand-in: load the plug-in, open the select menu, start a Frogcat
// story, hunt with the tongue in a small room, grapple on a jump and draw a frame.
using System;
using FrogCat;
using RWCustom;
using UnityEngine;

new GameObject().AddComponent<Plugin>();
var menu = new Menu.SlugcatSelectMenu();
Console.WriteLine($"menu colour order: {string.Join(", ", menu.slugcatColorOrder)}");

var frogcat = new SlugcatStats.Name("Frogcat");
var game = new RainWorldGame(new RainWorld(), frogcat);
var world = new World(game, false);
Console.WriteLine($"den: {(game.session as StoryGameSession).saveState.denPosition}");
Console.WriteLine($"cycle length: {new RainCycle(world, 10f).cycleLength} ticks");

var room = new Room(game, world, 20, 15);
var player = new Player(new AbstractCreature(world, new IntVector2(5, 3), new PlayerState(0, frogcat)), world);
player.PlaceInRoom(room);
player.InitiateGraphicsModule();
var graphics = player.graphicsModule as PlayerGraphics;
Console.WriteLine($"food meter: {player.slugcatStats.maxFood} / {player.slugcatStats.foodToHibernate}");
room.insectCoordinator.AddInsect(new CosmeticInsect(room, new Vector2(210f, 70f)));
var fly = new Fly(new AbstractCreature(world, new IntVector2(5, 10), null), world);
fly.PlaceInRoom(room);

// Sets this tick's input before running the player's update, then updates the graphics, whose draw
// positions are taken from the body chunks after the player has moved.
void Tick(Player.InputPackage input)
{
    player.controllerInput = input;
    player.Update(false);
    graphics.Update();
}

// Before each press an empty tick lets pick-up go, so the press that follows starts from a
// released button.
for (int press = 1; press <= 2; press++)
{
    Tick(new Player.InputPackage());
    Tick(new Player.InputPackage { pckp = true });
    Console.WriteLine($"pick-up {press}: tongue {player.tongue.mode}");
    // Pick-up stays held for at most 60 more ticks, and the loop ends early once the tongue is
    // back in Retracted mode.
    for (int i = 0; i < 60 && player.tongue.mode != Player.Tongue.Mode.Retracted; i++)
    {
        Tick(new Player.InputPackage { pckp = true });
    }
    // A hand with no grasp, or with a grasp that holds nothing, prints as empty.
    Console.WriteLine($"  back: tongue {player.tongue.mode}, hands: {player.grasps[0]?.grabbed?.GetType().Name ?? "empty"}, {player.grasps[1]?.grabbed?.GetType().Name ?? "empty"}, insects left: {room.insectCoordinator.allInsects.Count}");
}
player.ObjectEaten(fly);
Console.WriteLine($"food after eating the fly: {player.FoodInStomach} pips and {player.playerState.quarterFoodPoints} quarters");

Tick(new Player.InputPackage());
Tick(new Player.InputPackage { jmp = true });
Console.WriteLine($"jump in mid-air: tongue {player.tongue.mode}");

var camera = new RoomCamera(room);
// Creating the leaser runs InitiateSprites and ApplyPalette. Update with a timeStacker of 1 then
// draws at the newest draw positions rather than between the last two.
var sLeaser = new RoomCamera.SpriteLeaser(graphics, camera);
sLeaser.Update(1f, camera, Vector2.zero);
// Index 12 lies past the twelve sprites that the unhooked InitiateSprites makes, so this line
// needs a hook that made more of them.
Console.WriteLine($"sprites: {sLeaser.sprites.Length}, tongue mesh shown: {sLeaser.sprites[12].isVisible}");
