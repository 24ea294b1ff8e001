/*
 * Lists every TextAsset under the Resources "Stages" folder in a scroll list. Choosing an item
 * copies its name into a label. The start button stores that label text as SaveData's stageName
 * and loads the Stage scene.
 */
using UnityEngine;

public class SceneStageTest : MonoBehaviour
{
    public GameObject _itemPrefab;


    private UIScrollList _listStageFiles;
    private SpriteText _labelStageName;
    private UIButton _btnStart;


    private void Start()
    {
        _listStageFiles = GameObjectEx.FindChildComponent<UIScrollList>(gameObject, "listStageFiles");
        _labelStageName = GameObjectEx.FindChildComponent<SpriteText>(gameObject, "labelStageName");
        _btnStart = GameObjectEx.FindChildComponent<UIButton>(gameObject, "btnStart");

        string[] fileNames = GetStageFileNames();
        for (int i = 0; i < fileNames.Length; ++i)
        {
            IUIListObject item = _listStageFiles.CreateItem(_itemPrefab);
            item.Text = fileNames[i];
        }

        _listStageFiles.SetValueChangedDelegate(ListValueChangedDelegate);
        _btnStart.SetValueChangedDelegate(StartButtonValueChangedDelegate);
    }


    private void ListValueChangedDelegate(IUIObject uiobj)
    {
        UIScrollList list = uiobj as UIScrollList;
        IUIListObject selectedItem = list.SelectedItem;
        if (selectedItem != null)
        {
            _labelStageName.Text = selectedItem.Text;
        }
    }

    private void StartButtonValueChangedDelegate(IUIObject uiobj)
    {
        // Uses the label text as it stands, so if nothing has been chosen, the label's initial
        // text is stored.
        SaveData.main.stageName = _labelStageName.Text;
        Application.LoadLevel("Stage");
    }

    private string[] GetStageFileNames()
    {
        // Items are named after the loaded assets; an empty folder gives an empty list.
        Object[] objects = Resources.LoadAll("Stages", typeof(TextAsset));
        string[] results = new string[objects.Length];
        for (int i = 0; i < objects.Length; ++i)
        {
            results[i] = objects[i].name;
        }
        return results;
    }
}
