// Plain stand-in of the generated On.* hook events and of the chaining behind them, for running the plug-in here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MonoMod.RuntimeDetour
{
    /// <summary>
    /// Runs a hooked game method through its chain: with no hook the plain body, with hooks the one
    /// added last runs first and each gets the next as orig.
    /// </summary>
    public static class HookChain<TOrig> where TOrig : Delegate
    {
        static readonly Func<Func<object[], object>, TOrig> wrap = Build();

        public static TOrig Of(Delegate hooks, TOrig body)
        {
            TOrig next = body;
            foreach (Delegate hook in hooks?.GetInvocationList() ?? new Delegate[0])
            {
                TOrig inner = next;
                next = wrap(args => Call(hook, new object[] { inner }.Concat(args).ToArray()));
            }
            return next;
        }

        static object Call(Delegate hook, object[] args)
        {
            try
            {
                return hook.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Makes, once per orig type, a function that wraps an object[] call into that delegate type.
        static Func<Func<object[], object>, TOrig> Build()
        {
            MethodInfo invoke = typeof(TOrig).GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            ParameterExpression call = Expression.Parameter(typeof(Func<object[], object>));
            Expression body = Expression.Invoke(call, Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Convert(body, invoke.ReturnType);
            }
            return Expression.Lambda<Func<Func<object[], object>, TOrig>>(Expression.Lambda<TOrig>(body, parameters), call).Compile();
        }
    }
}

namespace On
{
    using Name = global::SlugcatStats.Name;
    using Leaser = global::RoomCamera.SpriteLeaser;

    public static class Player
    {
        public delegate void orig_ctor(global::Player self, global::AbstractCreature abstractCreature, global::World world);
        public delegate void hook_ctor(orig_ctor orig, global::Player self, global::AbstractCreature abstractCreature, global::World world);
        /// <summary>
        /// This is a plain static field, unlike the events that HookGen generates, so assigning it
        /// with = replaces every earlier hook, and any code can invoke it directly.
        /// </summary>
        public static hook_ctor ctor;
        public delegate void orig_ClassMechanicsSaint(global::Player self);
        public delegate void hook_ClassMechanicsSaint(orig_ClassMechanicsSaint orig, global::Player self);
        public static hook_ClassMechanicsSaint ClassMechanicsSaint;
        public delegate void orig_GrabUpdate(global::Player self, bool eu);
        public delegate void hook_GrabUpdate(orig_GrabUpdate orig, global::Player self, bool eu);
        public static hook_GrabUpdate GrabUpdate;

        public static class Tongue
        {
            public delegate void orig_Update(global::Player.Tongue self);
            public delegate void hook_Update(orig_Update orig, global::Player.Tongue self);
            public static hook_Update Update;
            public delegate void orig_Elasticity(global::Player.Tongue self);
            public delegate void hook_Elasticity(orig_Elasticity orig, global::Player.Tongue self);
            public static hook_Elasticity Elasticity;
        }
    }

    public static class PlayerGraphics
    {
        public delegate void orig_ctor(global::PlayerGraphics self, global::PhysicalObject ow);
        public delegate void hook_ctor(orig_ctor orig, global::PlayerGraphics self, global::PhysicalObject ow);
        public static hook_ctor ctor;
        public delegate void orig_Reset(global::PlayerGraphics self);
        public delegate void hook_Reset(orig_Reset orig, global::PlayerGraphics self);
        public static hook_Reset Reset;
        public delegate void orig_MSCUpdate(global::PlayerGraphics self);
        public delegate void hook_MSCUpdate(orig_MSCUpdate orig, global::PlayerGraphics self);
        public static hook_MSCUpdate MSCUpdate;
        public delegate void orig_InitiateSprites(global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam);
        public static hook_InitiateSprites InitiateSprites;
        public delegate void orig_DrawSprites(global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam, float timeStacker, UnityEngine.Vector2 camPos);
        public static hook_DrawSprites DrawSprites;
        public delegate void orig_ApplyPalette(global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::PlayerGraphics self, Leaser sLeaser, global::RoomCamera rCam, global::RoomPalette palette);
        public static hook_ApplyPalette ApplyPalette;
        public delegate List<string> orig_DefaultBodyPartColorHex(Name slugcatID);
        public delegate List<string> hook_DefaultBodyPartColorHex(orig_DefaultBodyPartColorHex orig, Name slugcatID);
        public static hook_DefaultBodyPartColorHex DefaultBodyPartColorHex;
        public delegate List<string> orig_ColoredBodyPartList(Name slugcatID);
        public delegate List<string> hook_ColoredBodyPartList(orig_ColoredBodyPartList orig, Name slugcatID);
        public static hook_ColoredBodyPartList ColoredBodyPartList;
        public delegate UnityEngine.Color orig_DefaultSlugcatColor(Name i);
        public delegate UnityEngine.Color hook_DefaultSlugcatColor(orig_DefaultSlugcatColor orig, Name i);
        public static hook_DefaultSlugcatColor DefaultSlugcatColor;
    }

    public static class SlugcatStats
    {
        public delegate void orig_ctor(global::SlugcatStats self, Name slugcat, bool malnourished);
        public delegate void hook_ctor(orig_ctor orig, global::SlugcatStats self, Name slugcat, bool malnourished);
        public static hook_ctor ctor;
        public delegate Name[] orig_getSlugcatTimelineOrder();
        public delegate Name[] hook_getSlugcatTimelineOrder(orig_getSlugcatTimelineOrder orig);
        public static hook_getSlugcatTimelineOrder getSlugcatTimelineOrder;
        public delegate string orig_getSlugcatName(Name i);
        public delegate string hook_getSlugcatName(orig_getSlugcatName orig, Name i);
        public static hook_getSlugcatName getSlugcatName;
        public delegate RWCustom.IntVector2 orig_SlugcatFoodMeter(Name slugcat);
        public delegate RWCustom.IntVector2 hook_SlugcatFoodMeter(orig_SlugcatFoodMeter orig, Name slugcat);
        public static hook_SlugcatFoodMeter SlugcatFoodMeter;
        public delegate int orig_NourishmentOfObjectEaten(Name slugcatIndex, global::IPlayerEdible eatenObject);
        public delegate int hook_NourishmentOfObjectEaten(orig_NourishmentOfObjectEaten orig, Name slugcatIndex, global::IPlayerEdible eatenObject);
        public static hook_NourishmentOfObjectEaten NourishmentOfObjectEaten;
    }

    public static class RainCycle
    {
        public delegate int orig_GetDesiredCycleLength(global::RainCycle self);
        public delegate int hook_GetDesiredCycleLength(orig_GetDesiredCycleLength orig, global::RainCycle self);
        public static hook_GetDesiredCycleLength GetDesiredCycleLength;
    }

    public static class SaveState
    {
        public delegate void orig_setDenPosition(global::SaveState self);
        public delegate void hook_setDenPosition(orig_setDenPosition orig, global::SaveState self);
        public static hook_setDenPosition setDenPosition;
    }

    namespace Menu
    {
        public static class SlugcatSelectMenu
        {
            public delegate void orig_SetSlugcatColorOrder(global::Menu.SlugcatSelectMenu self);
            public delegate void hook_SetSlugcatColorOrder(orig_SetSlugcatColorOrder orig, global::Menu.SlugcatSelectMenu self);
            public static hook_SetSlugcatColorOrder SetSlugcatColorOrder;
        }
    }
}
