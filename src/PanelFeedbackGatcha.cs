/*
 * Announces a newly obtained character. Init must be called right after the panel is pushed. It
 * makes the character the selected one and labels it as a cubie or a cupet by its model id. It
 * then spawns the character's model under the pivot, playing its run animation. The close button
 * and Back pop the panel.
 */
using UnityEngine;

public sealed class PanelFeedbackGatcha : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UILabel lblTitle;
    [SerializeField]
    UILabel lblName;
    [SerializeField]
    Transform pivot;
    CharacterModel model;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
    }

    public void Init(int characterId)
    {
        // Obtaining a character also selects it for play.
        DataContext<GameData>.instance.SetSelectedCharacter(characterId);
        if (GameData.IsCubie(characterId))
        {
            lblTitle.text = "NEW CUBIE!";
            // The model id indexes the name list that matches the character's kind.
            lblName.text = Constants.CUBIES[GameData.GetModelId(characterId)].ToUpper();
        }
        else
        {
            lblTitle.text = "NEW CUPET!";
            lblName.text = Constants.CUPETS[GameData.GetModelId(characterId)].ToUpper();
        }

        string prefab = GameData.GetCharacterPrefabName(characterId);
        GameObject obj = PrefabUtil.Instantiate(prefab, pivot);
        // Local scale, position and rotation are reset so the model sits exactly on the pivot.
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        model = obj.GetComponent<CharacterModel>();
        model.Init();
        model.Play(CharacterAnimationType.Run);
    }

    void Close()
    {
        navigationController.PopPanel();
    }

    public override void GoBack()
    {
        Close();
    }

    void OnClick_Close()
    {
        Close();
    }
}
