// The two Unity-bound UniRx members that the game uses, written for the engine stand-in; the rest
// of UniRx is the real package from npm (com.neuecc.unirx).
using System;
using UnityEngine.UI;

namespace UniRx
{
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText(this IObservable<string> source, Text text) => source.Subscribe(value => text.text = value);
    }
}
