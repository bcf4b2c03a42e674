using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コレクションが育つマス。A tap ships the collection in it.
/// </summary>
[RequireComponent(typeof(Button))]
public class CollectionGeneratingSpot : MonoBehaviour
{
    [SerializeField] private int id;
    [SerializeField] private Text label;

    public int Id => id;

    void Awake() => GetComponent<Button>().onClick.AddListener(() => FindObjectOfType<CollectionGenerator>().Ship(id));

    /// <summary>
    /// Shows the collection in the spot, or how far the next one has grown when it is empty.
    /// </summary>
    public void Set(Collection collection, float growing)
    {
        label.text = collection != null ? collection.Name : $"成長中 {(int)(growing * 100)}%";
        GetComponent<Button>().interactable = collection != null;
    }
}
