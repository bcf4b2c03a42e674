/*
 * Mirrors CountProperty into countText as a remaining-turns message, including the current value
 * as soon as Awake subscribes.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回せる回数の表示。
/// </summary>
public class CycleCounter : MonoBehaviour
{
    [SerializeField] private Text countText;

    public ReactiveProperty<int> CountProperty { get; } = new ReactiveProperty<int>();

    void Awake() => CountProperty.Select(count => $"あと{count}回まわせる").SubscribeToText(countText);
}
