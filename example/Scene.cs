// The host's part of the scene: Unity would load it from the scene file, here it is built in code.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// GamaManager with every serialized reference as a child object named after its field, then
    /// the objects that the code finds with FindObjectOfType(s). Sends Awake and Start.
    /// </summary>
    public static GamaManager Start()
    {
        Engine.Reset();
        var manager = (GamaManager)Add(new GameObject(nameof(GamaManager)), typeof(GamaManager));
        foreach (var type in new[] { typeof(SeManager), typeof(BgmManager), typeof(Background), typeof(CycleCounter), typeof(CollectionInfoView) })
        {
            Add(new GameObject(type.Name), type);
        }
        for (var id = 1; id <= 6; id++)
        {
            var spot = Add(new GameObject("spot" + id), typeof(CollectionGeneratingSpot));
            typeof(CollectionGeneratingSpot).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spot, id);
        }
        Engine.Send("Awake");
        Engine.Send("Start");
        Engine.Step(0);
        return manager;
    }

    private static Component Add(GameObject gameObject, Type type)
    {
        var component = gameObject.GetComponent(type) ?? gameObject.AddComponent(type);
        if (gameObject.GetComponent<Button>() != null && gameObject.GetComponent<Image>() == null)
        {
            gameObject.AddComponent<Image>();
        }
        for (var owner = type; owner.Namespace == null && owner != typeof(object); owner = owner.BaseType)
        {
            foreach (var field in owner.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(it => it.IsPublic || it.IsDefined(typeof(SerializeField))))
            {
                field.SetValue(component, Create(component, field));
            }
        }
        return component;
    }

    private static object Create(Component component, FieldInfo field)
    {
        var owner = component.gameObject;
        var ownerType = component.GetType();
        var type = field.FieldType;
        if (typeof(Component).IsAssignableFrom(type)) return Add(new GameObject(field.Name, owner), type);
        if (type == typeof(Sprite)) return new Sprite { name = field.Name };
        if (type == typeof(AudioClip)) return new AudioClip { name = field.Name };
        if (type == typeof(UnityEvent)) return new UnityEvent();
        if (!typeof(IList).IsAssignableFrom(type)) return field.GetValue(component);
        // Lists hold one item, but those that show data: a button per equipment, a row per collection.
        var count = ownerType == typeof(EquipmentLevelUpView) ? Equipment.LoadAll().Count
            : ownerType == typeof(CollectionDisplayView) ? Collection.LoadAll().Count : 1;
        var list = (IList)Activator.CreateInstance(type);
        for (var i = 0; i < count; i++)
        {
            list.Add(Add(new GameObject($"{field.Name}[{i}]", owner), type.GetGenericArguments()[0]));
        }
        return list;
    }

    /// <summary>
    /// Clicks an active, interactable button; false when there is none at that path.
    /// </summary>
    public static bool Click(string path)
    {
        var button = Find(path)?.GetComponent<Button>();
        if (button == null || !button.IsInteractable()) return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// The active object at that path, or null.
    /// </summary>
    public static GameObject Find(string path) => Engine.Objects.FirstOrDefault(it => it.Path == path);

    public static Text Text(string path) => Find(path)?.GetComponent<Text>();

    /// <summary>
    /// Every active Text with its content, every active Button and whether it can be clicked, every active Image.
    /// </summary>
    public static string Screen()
    {
        return string.Join("\n", Engine.Objects.Select(it =>
        {
            var text = it.GetComponent<Text>();
            var button = it.GetComponent<Button>();
            var image = it.GetComponent<Image>();
            var parts = new[]
            {
                text == null ? null : $"「{text.text}」",
                button == null ? null : button.IsInteractable() ? "[押せる]" : "[押せない]",
                image == null ? null : $"<画像{(image.sprite == null ? "" : " " + image.sprite.name)}>",
            }.Where(part => part != null);
            return parts.Any() ? $"{it.Path} {string.Join(" ", parts)}" : null;
        }).Where(line => line != null));
    }
}
