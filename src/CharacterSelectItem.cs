/*
 * One character card in the selection scroll view. SetData stores the card's Data, builds or
 * reuses the 3D model under the pivot, and resets focus. SetFocus then shows the selected marker,
 * moves the card in depth and picks the animation. MoveVisual keeps the click collider in line
 * with the visual offset, and a click asks the scroll view to centre this card.
 */
using UnityEngine;

public sealed class CharacterSelectItem : ScrollViewItemBase
{
    [SerializeField] private GameObject sprSelected;
    [SerializeField] private Transform scaleTarget;
    [SerializeField] private Transform pivot;
    [SerializeField] private BoxCollider col;

    /// <summary>
    /// Collider centre captured in Awake, so MoveVisual offsets from the original each time rather
    /// than adding up shifts.
    /// </summary>
    private Vector3 colliderOriginCenter = Vector3.zero;

    public sealed class Data : ScrollViewItemBase.DataBase
    {
        public CharacterCategory cate;
        public int id;
        public string name = string.Empty;
        public bool open;

        public Data(int dataId) : base(dataId) { }
    }

    private Data realData;
    private string modelPrefabName;
    private CharacterModel model;

    private void Awake()
    {
        colliderOriginCenter = col.center;
    }

    public override void SetData(ScrollViewItemBase.DataBase data)
    {
        base.SetData(data);

        realData = data as Data;
        CreateModel();
        SetFocus(false);
    }

    private void CreateModel()
    {
        // The model is rebuilt only when the prefab name changes. A card reused for another entry
        // with the same prefab keeps its model and only updates the owned state.
        string prevPrefabName = modelPrefabName;
        modelPrefabName = GameData.GetCharacterPrefabName(realData.id, realData.cate);
        if (prevPrefabName != modelPrefabName)
        {
            if (model != null)
            {
                Destroy(model.gameObject);
            }

            GameObject go = PrefabUtil.Instantiate(modelPrefabName, pivot);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            model = go.GetComponent<CharacterModel>();
            model.Init();
        }

        model.ChangeHavingState(realData.open);
    }

    public override Transform GetScaleTarget()
    {
        return scaleTarget;
    }

    public bool IsSame(int id)
    {
        return realData.id == id;
    }

    public override void SetFocus(bool focus)
    {
        int select = DataContext<GameData>.instance.GetSelectedCharacter();
        // The marker shows only when the saved selection is in this card's category and its model
        // id matches. A saved selection in the other category hides the marker on every card of
        // this list.
        if (realData.cate != GameData.GetCharacterCategory(select))
        {
            NGUITools.SetActive(sprSelected, false);
        }
        else
        {
            NGUITools.SetActive(sprSelected, realData.id == GameData.GetModelId(select));
        }

        // A focused card sits at local z -600 and an unfocused one at -300. Only a focused card
        // for an open character plays the Select animation.
        scaleTarget.SetLocalPositionZ(focus ? -600 : -300);
        model.Play(focus && realData.open ? CharacterAnimationType.Select : CharacterAnimationType.Idle);
    }

    protected override void MoveVisual(float amount)
    {
        base.MoveVisual(amount);
        col.center = new Vector3(colliderOriginCenter.x + amount, colliderOriginCenter.y, colliderOriginCenter.z);
    }

    void OnClick()
    {
        scrollView.CenterOn(realData.dataId);
    }
}
