/*
 * Builds one popup object, created on first use, that holds six hidden dialog boxes: search,
 * create, manage, set condition, set notice and member actions. Show(type) parks and deactivates
 * every box, then centres and activates the one that matches the type string. Button handlers
 * check the typed input, then send a GangRQ whose Action code selects the request. The public On*
 * methods handle the replies: they update GangPage's gang data, GangMemberPop's own member rank
 * and the current page, and show float text. The member action methods read the member stored by
 * the last Show("member", vo) call.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;
using Assets.Game.Component.Page;

namespace Assets.Game.Component.Popup
{

    /// <summary>
    /// A single popup that switches between its dialog boxes. Only one box is active at a time, and
    /// several button handlers depend on fields that an earlier Show call filled in.
    /// </summary>
    public class GangPop : Pop
    {
        Pop PrePop;
        /// <summary>
        /// Text colour that Show puts back on the search and create input labels each time their
        /// box opens.
        /// </summary>
        Color defaultColor = Extension.ParseColor("510800");
        //-----------------搜索帮会-------------------
        GameObject _searchpopbox;
        UILabel _searchValue;
        UIInput _searchValueInput;
        //-----------------创建帮会-------------------
        GameObject _createpopbox;
        UILabel _createName;
        UIInput _createNameInput;
        UILabel _createNotice;
        UIInput _createNoticeInput;
        //-----------------帮会管理-------------------
        GameObject _managepopbox;
        UILabel _managecondition;
        UIInput _manageconditionInput;
        UILabel _manageNotice;
        UIInput _manageNoticeInput;
        //-----------------设置入帮条件-------------------
        GameObject _setconditionpopbox;
        UILabel _setcondition;
        //-----------------设置帮会公告-------------------
        GameObject _setnoticepopbox;
        UILabel _setnotice;
        //-----------------帮会成员-------------------
        GangMemberVO gangMemberVO;
        /// <summary>
        /// Root of the member action box. Its five action buttons are built hidden, and
        /// IntialMember turns on only the ones that fit both ranks.
        /// </summary>
        GameObject _memberpopbox;
        UI2DSprite _memheadSprite;
        UILabel _memlvLabel;
        UILabel _memnameLabel;
        UILabel _mempositionLabel;
        UILabel _memzhanliLabel;
        UILabel _memcontributionLabel;
        UI2DSprite _closebtnbg;
        UI2DSprite _kickoutbtnbg;
        UI2DSprite _removeDeputybtnbg;
        UI2DSprite _appointDeputybtnbg;
        UI2DSprite _appointLeaderbtnbg;
        

        private static GangPop _instance;
        /// <summary>
        /// Lazily creates the popup under the first UIRoot the first time it is read, then
        /// initializes it. Every later read returns that same instance.
        /// </summary>
        public static GangPop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // The GameObject is created and the component added before Initialize runs, so the
                // gameObject references inside the Initialize_* methods point at this new object.
                _instance = UIRoot.list[0].gameObject.AddGo("GangPop", "POP").AddComponent<GangPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Runs once, because of the IsInitialize guard. It builds every box, then deactivates the
        /// whole popup so that nothing shows until Show is called.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();

            Initialize_SearchGang();
            Initialize_CreateGang();
            Initialize_ManageGang();
            Initialize_SetCondition();
            Initialize_SetNotice();
            Initialize_Member();

            // The boxes build their own child objects and then deactivate themselves. Deactivating
            // the root as well keeps the popup hidden even though every box now exists.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the search box: a hint panel, a numeric ID input limited to 16 characters, and
        /// cancel and OK buttons. OK runs SearchSubmit.
        /// </summary>
        private void Initialize_SearchGang()
        {
            _searchpopbox = gameObject.AddGo("SearchGang");
            _searchpopbox.gameObject.transform.SetPos(2f, 0f);

            var border = _searchpopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.843f, 0.404f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.843f, 0.404f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);
            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.161f));
            titleLabel.text = "搜索帮会";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            var createTitleBg = border.gameObject.AddGo("createTitleBg").AddUISprite("icon19", 4, new Vector2(0, 0.093f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.074f));
            var createTitle = createTitleBg.gameObject.AddGo("createTitle").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.345f, -0.003f), pivot: UIWidget.Pivot.Left);
            createTitle.overflowMethod = UILabel.Overflow.ResizeHeight;
            createTitle.spacingX = 4;
            createTitle.spacingY = 6;
            createTitle.SetWidth(0.691f);
            createTitle.fontStyle = FontStyle.Bold;
            createTitle.text = "[1e411f]公会ID:[-]\n" +
    "[510800]您可以向公会会长索要公会ID,输入ID即可搜索公会[-]";


            var searchValueBg = border.gameObject.AddGo("searchValueBg").AddUISprite("icon19", 4, new Vector2(0, -0.032f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.142f));
            _searchValue = searchValueBg.gameObject.AddGo("searchValue").AddTTLabel(Res.Msyh, 0.042f, new Vector2(0f, 0f), pivot: UIWidget.Pivot.Center);
            _searchValue.overflowMethod = UILabel.Overflow.ResizeHeight;
            _searchValue.spacingX = 4;
            _searchValue.spacingY = 6;
            _searchValue.SetWidth(0.704f);
            _searchValue.color = Extension.ParseColor("510500");
            _searchValue.text = string.Empty;
            // The UIInput is attached to the label's own GameObject and edits that label, so
            // whatever is typed shows in the large centred text.
            _searchValueInput = _searchValue.gameObject.AddComponent<UIInput>();
            _searchValueInput.label = _searchValue;
            _searchValueInput.hideInput = true;
            _searchValueInput.characterLimit = 16;
            _searchValueInput.value = string.Empty;
            // After AddCollider, the BoxCollider2D gets a fixed offset and size. The touch area
            // therefore covers the input background no matter how large the empty label is.
            _searchValueInput.AddCollider(new Vector2(0, 0));
            var searchValueCollider = _searchValueInput.GetComponent<BoxCollider2D>();
            searchValueCollider.offset = new Vector2(0f, -9.4f);
            searchValueCollider.size = new Vector2(761, 216);
            // With Submit mode, pressing Return fires the input's onSubmit delegates. This input
            // registers no delegate, so the search is sent only by the OK button.
            _searchValueInput.onReturnKey = UIInput.OnReturnKey.Submit;

            var cancelButton = border.gameObject.AddGo("cancel").AddUISprite("icon16", 5, new Vector2(-0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            // Cancel only closes the popup and sends nothing.
            cancelButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var cancelLabelSprite = cancelButton.gameObject.AddGo("l").AddUISprite("gang_cancel_l", 8, Vector2.zero);

            var okButton = border.gameObject.AddGo("ok").AddUISprite("icon15", 5, new Vector2(0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            okButton.AddTrigger<UI2DSprite>(new EventDelegate(SearchSubmit)).AddBtnPunchScale<UI2DSprite>();
            var okLabelSprite = okButton.gameObject.AddGo("l").AddUISprite("gang_ok_l", 8, Vector2.zero);

            _searchpopbox.SetActive(false);

        }

        /// <summary>
        /// Builds the create box. It has a name input limited to 8 characters, a notice input
        /// limited to 80, and an OK button that runs CreateGang. The cost shown on the label is
        /// display text only and is not checked here.
        /// </summary>
        private void Initialize_CreateGang()
        {
            _createpopbox = gameObject.AddGo("CreateGang");
            _createpopbox.gameObject.transform.SetPos(2f, 0f);

            var border = _createpopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.843f, 0.404f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.843f, 0.404f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);
            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.161f));
            titleLabel.text = "创建帮会";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            var createTitleBg = border.gameObject.AddGo("createTitleBg").AddUISprite("icon19", 4, new Vector2(0, 0.093f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.054f));
            var createTitle = createTitleBg.gameObject.AddGo("createTitle").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, -0.003f), pivot: UIWidget.Pivot.Center);
            createTitle.overflowMethod = UILabel.Overflow.ResizeHeight;
            createTitle.spacingX = 4;
            createTitle.spacingY = 6;
            createTitle.SetWidth(0.691f);
            createTitle.color = Extension.ParseColor("1e411f");
            createTitle.fontStyle = FontStyle.Bold;
            createTitle.text = "创建帮会需要300元宝";

            var createNameCaption = border.gameObject.AddGo("createNameL").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.365f, 0.038f), pivot: UIWidget.Pivot.Left);
            createNameCaption.fontStyle = FontStyle.Bold;
            createNameCaption.color = Extension.ParseColor("1e411f");
            createNameCaption.text = "帮会名：";
            var createNameBg = border.gameObject.AddGo("createNameBg").AddUISprite("icon19", 4, new Vector2(0.066f, 0.039f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.586f, 0.028f));
            // Top-left pivot and ResizeHeight make the typed name grow downward from the box's
            // top-left corner as lines wrap.
            _createName = createNameBg.gameObject.AddGo("createName").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.283f, 0.007f), pivot: UIWidget.Pivot.TopLeft);
            _createName.overflowMethod = UILabel.Overflow.ResizeHeight;
            _createName.spacingX = 4;
            _createName.spacingY = 6;
            _createName.SetWidth(0.562f);
            _createName.color = Extension.ParseColor("510500");
            _createName.text = string.Empty;
            _createNameInput = _createName.gameObject.AddComponent<UIInput>();
            _createNameInput.label = _createName;
            _createNameInput.hideInput = true;
            _createNameInput.characterLimit = 8;
            _createNameInput.value = string.Empty;
            _createNameInput.AddCollider(new Vector2(0, 0));
            var createNameCollider = _createNameInput.GetComponent<BoxCollider2D>();
            // The collider offset shifts the touch area right of the label's left-anchored pivot
            // so it lines up with the name background. The notice input below does the same.
            createNameCollider.offset = new Vector2(307f, -17f);
            createNameCollider.size = new Vector2(636, 58);
            _createNameInput.onReturnKey = UIInput.OnReturnKey.Submit;


            var createNoticeCaption = border.gameObject.AddGo("createNoticeL").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.365f, 0f), pivot: UIWidget.Pivot.Left);
            createNoticeCaption.fontStyle = FontStyle.Bold;
            createNoticeCaption.color = Extension.ParseColor("1e411f");
            createNoticeCaption.text = "公告：";
            var createNoticeBg = border.gameObject.AddGo("createNoticeBg").AddUISprite("icon19", 4, new Vector2(0.053f, -0.049f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.617f, 0.121f));
            _createNotice = createNoticeBg.gameObject.AddGo("createNotice").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.291f, 0.052f), pivot: UIWidget.Pivot.TopLeft);
            _createNotice.overflowMethod = UILabel.Overflow.ResizeHeight;
            _createNotice.spacingX = 4;
            _createNotice.spacingY = 6;
            _createNotice.SetWidth(0.582f);
            _createNotice.color = Extension.ParseColor("510500");
            _createNotice.text = string.Empty;
            _createNoticeInput = _createNotice.gameObject.AddComponent<UIInput>();
            _createNoticeInput.label = _createNotice;
            _createNoticeInput.hideInput = true;
            _createNoticeInput.characterLimit = 80;
            _createNoticeInput.value = string.Empty;
            _createNoticeInput.AddCollider(new Vector2(0, 0));
            var createNoticeCollider = _createNoticeInput.GetComponent<BoxCollider2D>();
            createNoticeCollider.offset = new Vector2(314f, -99f);
            createNoticeCollider.size = new Vector2(671, 227);
            _createNoticeInput.onReturnKey = UIInput.OnReturnKey.Submit;

            var cancelButton = border.gameObject.AddGo("cancel").AddUISprite("icon16", 5, new Vector2(-0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            cancelButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var cancelLabelSprite = cancelButton.gameObject.AddGo("l").AddUISprite("gang_cancel_l", 8, Vector2.zero);

            var okButton = border.gameObject.AddGo("ok").AddUISprite("icon15", 5, new Vector2(0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            okButton.AddTrigger<UI2DSprite>(new EventDelegate(CreateGang)).AddBtnPunchScale<UI2DSprite>();
            var okLabelSprite = okButton.gameObject.AddGo("l").AddUISprite("gang_ok_l", 8, Vector2.zero);

            _createpopbox.SetActive(false);
        }
        /// <summary>
        /// Builds the manage box. It has a condition input and a notice input, each with its own
        /// set button, and a close button that goes back to the member list. Show("manage") fills
        /// both fields from GangPage's current gang.
        /// </summary>
        private void Initialize_ManageGang()
        {
            _managepopbox = gameObject.AddGo("ManageGang");
            _managepopbox.gameObject.transform.SetPos(2f, 0f);
            var border = _managepopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.843f, 0.502f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.843f, 0.502f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);
            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.207f));
            titleLabel.text = "帮会管理";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            var topTitleBg = border.gameObject.AddGo("topTitleBg").AddUISprite("icon19", 4, new Vector2(0, 0.151f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.054f));
            var topTitle = topTitleBg.gameObject.AddGo("topTitle").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0f, -0.003f), pivot: UIWidget.Pivot.Center);
            topTitle.overflowMethod = UILabel.Overflow.ResizeHeight;
            topTitle.spacingX = 4;
            topTitle.spacingY = 6;
            topTitle.SetWidth(0.691f);
            topTitle.color = Extension.ParseColor("1e411f");
            topTitle.fontStyle = FontStyle.Bold;
            topTitle.text = "帮会管理权限仅限帮会会长";


            // The condition caption and the condition input sit on one background. The caption is
            // set above the input's top-left pivot so the two do not overlap.
            var conditionBg = border.gameObject.AddGo("conditionBg").AddUISprite("icon19", 4, new Vector2(-0.098f, 0.085f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.525f, 0.059f));
            var conditionCaption = conditionBg.gameObject.AddGo("conditionL").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.251f, 0.011f), pivot: UIWidget.Pivot.Left);
            conditionCaption.fontStyle = FontStyle.Bold;
            conditionCaption.color = Extension.ParseColor("1e411f");
            conditionCaption.text = "入会条件：";
            _managecondition = conditionBg.gameObject.AddGo("condition").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.251f, -0.004f), pivot: UIWidget.Pivot.TopLeft);
            _managecondition.overflowMethod = UILabel.Overflow.ResizeHeight;
            _managecondition.spacingX = 4;
            _managecondition.spacingY = 6;
            _managecondition.SetWidth(0.497f);
            _managecondition.color = Extension.ParseColor("510500");
            _managecondition.text = string.Empty;
            _manageconditionInput = _managecondition.gameObject.AddComponent<UIInput>();
            _manageconditionInput.label = _managecondition;
            _manageconditionInput.hideInput = true;
            // The condition is parsed as an int in SetManagecondition. The 50 character limit does
            // not stop a value that is out of int range, and such a value is caught there.
            _manageconditionInput.characterLimit = 50;
            _manageconditionInput.value = string.Empty;
            _manageconditionInput.AddCollider(new Vector2(0, 0));
            var conditionCollider = _manageconditionInput.GetComponent<BoxCollider2D>();
            conditionCollider.offset = new Vector2(267f, -17f);
            conditionCollider.size = new Vector2(533, 58);
            _manageconditionInput.onReturnKey = UIInput.OnReturnKey.Submit;
            // Return in the condition input only copies the typed value into the label. No request
            // goes out until the set button runs SetManagecondition.
            _manageconditionInput.onSubmit.Add(new EventDelegate(ManageconditionSubmit));

            var setConditionButton = border.gameObject.AddGo("setconditionbtn").AddUISprite("icon17", 5, new Vector2(0.268f, 0.085f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.181f, 0.05f));
            setConditionButton.AddTrigger<UI2DSprite>(new EventDelegate(SetManagecondition)).AddBtnPunchScale<UI2DSprite>();
            var setConditionLabelSprite = setConditionButton.gameObject.AddGo("l").AddUISprite("gang_setting_l", 8, Vector2.zero);

            var manageNoticeBg = border.gameObject.AddGo("manageNoticeBg").AddUISprite("icon19", 4, new Vector2(-0.097f, -0.052f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.525f, 0.194f));
            var manageNoticeCaption = manageNoticeBg.gameObject.AddGo("manageNoticeL").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.251f, 0.079f), pivot: UIWidget.Pivot.Left);
            manageNoticeCaption.fontStyle = FontStyle.Bold;
            manageNoticeCaption.color = Extension.ParseColor("1e411f");
            manageNoticeCaption.text = "帮会公告：";
            _manageNotice = manageNoticeBg.gameObject.AddGo("manageNotice").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.251f, 0.063f), pivot: UIWidget.Pivot.TopLeft);
            _manageNotice.overflowMethod = UILabel.Overflow.ResizeHeight;
            _manageNotice.spacingX = 4;
            _manageNotice.spacingY = 6;
            _manageNotice.SetWidth(0.497f);
            _manageNotice.color = Extension.ParseColor("510500");
            _manageNotice.text = string.Empty;
            _manageNoticeInput = _manageNotice.gameObject.AddComponent<UIInput>();
            _manageNoticeInput.label = _manageNotice;
            _manageNoticeInput.hideInput = true;
            _manageNoticeInput.characterLimit = 80;
            _manageNoticeInput.value = string.Empty;
            _manageNoticeInput.AddCollider(new Vector2(0, 0));
            var manageNoticeCollider = _manageNoticeInput.GetComponent<BoxCollider2D>();
            manageNoticeCollider.offset = new Vector2(268f, -71f);
            manageNoticeCollider.size = new Vector2(538, 146);
            _manageNoticeInput.onReturnKey = UIInput.OnReturnKey.Submit;
            // Same as the condition input: Return only updates the label text, and SetManageNotice
            // sends the notice.
            _manageNoticeInput.onSubmit.Add(new EventDelegate(ManageNoticeSubmit));

            var setNoticeButton = border.gameObject.AddGo("setNoticebtn").AddUISprite("icon17", 5, new Vector2(0.268f, 0.016f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.181f, 0.05f));
            setNoticeButton.AddTrigger<UI2DSprite>(new EventDelegate(SetManageNotice)).AddBtnPunchScale<UI2DSprite>();
            var setNoticeLabelSprite = setNoticeButton.gameObject.AddGo("l").AddUISprite("gang_setting_l", 8, Vector2.zero);

            var closeButton = border.gameObject.AddGo("close").AddUISprite("icon16", 5, new Vector2(0, -0.189f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            // Closing this box opens GangMemberPop again, so the user goes back to the member list
            // and not to an empty screen.
            closeButton.AddTrigger<UI2DSprite>(new EventDelegate(() => { Close(); GangMemberPop.Instance.Show(); })).AddBtnPunchScale<UI2DSprite>();
            var closeLabelSprite = closeButton.gameObject.AddGo("l").AddUISprite("gang_close_l", 8, Vector2.zero);

            _managepopbox.SetActive(false);
        }
        /// <summary>
        /// Builds the set condition box. It has a hint and a large label that starts with the text
        /// 10000.
        /// </summary>
        private void Initialize_SetCondition()
        {
            _setconditionpopbox = gameObject.AddGo("setcondition");
            _setconditionpopbox.gameObject.transform.SetPos(2f, 0f);
            var border = _setconditionpopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.843f, 0.404000020027161f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.843f, 0.404000020027161f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);

            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.16100001f));
            titleLabel.text = "设定入帮条件";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));


            var conditionHintBg = border.gameObject.AddGo("conditionBg").AddUISprite("icon19", 4, new Vector2(0, 0.084f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.709f, 0.059f));
            var conditionCaption = conditionHintBg.gameObject.AddGo("conditionL").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.336f, 0.011f), pivot: UIWidget.Pivot.Left);
            conditionCaption.fontStyle = FontStyle.Bold;
            conditionCaption.color = Extension.ParseColor("1e411f");
            conditionCaption.text = "请设置你的帮会要求下限：";

            var conditionHint = conditionHintBg.gameObject.AddGo("condition").AddTTLabel(Res.Msyh, 0.014f, new Vector2(-0.336f, -0.004f), pivot: UIWidget.Pivot.TopLeft);
            conditionHint.overflowMethod = UILabel.Overflow.ResizeHeight;
            conditionHint.spacingX = 1;
            conditionHint.spacingY = 2;
            conditionHint.SetWidth(0.676f);
            conditionHint.color = Extension.ParseColor("510500");
            conditionHint.text = "列如1000，就表示战斗力达到1000的玩家才可申请入会";

            var conditionValueBg = border.gameObject.AddGo("conditionBg").AddUISprite("icon19", 4, new Vector2(0, -0.033f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.709f, 0.133f));
            _setcondition = conditionValueBg.gameObject.AddGo("condition").AddTTLabel(Res.Msyh, 0.04f, new Vector2(0f, 0f), pivot: UIWidget.Pivot.Center);
            _setcondition.overflowMethod = UILabel.Overflow.ResizeHeight;
            _setcondition.spacingX = 4;
            _setcondition.spacingY = 6;
            _setcondition.SetWidth(0.691f);
            _setcondition.color = Extension.ParseColor("1e411f");
            _setcondition.text = "10000";

            var cancelButton = border.gameObject.AddGo("cancel").AddUISprite("icon16", 5, new Vector2(-0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            cancelButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var cancelLabelSprite = cancelButton.gameObject.AddGo("l").AddUISprite("gang_cancel_l", 8, Vector2.zero);

            var okButton = border.gameObject.AddGo("ok").AddUISprite("icon15", 5, new Vector2(0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            okButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var okLabelSprite = okButton.gameObject.AddGo("l").AddUISprite("gang_ok_l", 8, Vector2.zero);

            _setconditionpopbox.SetActive(false);
        }
        /// <summary>
        /// Builds the set notice box. It has a header, a wrapped notice label and cancel and OK
        /// buttons.
        /// </summary>
        private void Initialize_SetNotice()
        {
            _setnoticepopbox = gameObject.AddGo("setnotice");
            _setnoticepopbox.gameObject.transform.SetPos(2f, 0f);
            var border = _setnoticepopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.843f, 0.404000020027161f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.843f, 0.404000020027161f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);
            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.16100001f));
            titleLabel.text = "设定帮会公告";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));


            var createTitleBg = border.gameObject.AddGo("createTitleBg").AddUISprite("icon19", 4, new Vector2(0, 0.093f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.054f));
            var createTitle = createTitleBg.gameObject.AddGo("createTitle").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, -0.003f), pivot: UIWidget.Pivot.Center);
            createTitle.overflowMethod = UILabel.Overflow.ResizeHeight;
            createTitle.spacingX = 4;
            createTitle.spacingY = 6;
            createTitle.SetWidth(0.691f);
            createTitle.color = Extension.ParseColor("1e411f");
            createTitle.fontStyle = FontStyle.Bold;
            createTitle.text = "帮会管理权限仅限帮会帮主";

            var setNoticeBg = border.gameObject.AddGo("setNoticeBg").AddUISprite("icon19", 4, new Vector2(0, -0.03f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.723f, 0.146f));
            _setnotice = setNoticeBg.gameObject.AddGo("setnotice").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.337f, 0.061f), pivot: UIWidget.Pivot.TopLeft);
            _setnotice.overflowMethod = UILabel.Overflow.ResizeHeight;
            _setnotice.spacingX = 4;
            _setnotice.spacingY = 6;
            _setnotice.SetWidth(0.691f);
            _setnotice.color = Extension.ParseColor("510500");
           
            _setnotice.text = "22222222222222222222222222222222222222222222";

            var cancelButton = border.gameObject.AddGo("cancel").AddUISprite("icon16", 5, new Vector2(-0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            cancelButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var cancelLabelSprite = cancelButton.gameObject.AddGo("l").AddUISprite("gang_cancel_l", 8, Vector2.zero);

            var okButton = border.gameObject.AddGo("ok").AddUISprite("icon15", 5, new Vector2(0.19f, -0.148f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            okButton.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
            var okLabelSprite = okButton.gameObject.AddGo("l").AddUISprite("gang_ok_l", 8, Vector2.zero);

            _setnoticepopbox.SetActive(false);
        }
        /// <summary>
        /// Builds the member action box. It has a head sprite, level, name, position, power and
        /// contribution labels, a corner close icon and five action buttons that all start hidden.
        /// </summary>
        private void Initialize_Member()
        {
            _memberpopbox = gameObject.AddGo("memberpopbox");
            _memberpopbox.gameObject.transform.SetPos(2f, 0f);
            var border = _memberpopbox.AddGo("bgborder").AddUISprite("icon23", 4, size: new Vector4(48, 48, 48, 48), scale: new Vector2(0.842f, 0.291f));
            var background = border.gameObject.AddGo("bg").AddUISprite("icon20", 2, size: new Vector4(30, 30, 30, 30), scale: new Vector2(0.842f, 0.291f) + new Vector2(-0.019f, -0.026f), offset: Vector2.zero);

            var close = border.gameObject.AddGo("close").AddUISprite("icon41", 10, new Vector2(0.34f, 0.105f));
            // The second AddTrigger argument gives the small corner icon a larger 100 by 100
            // trigger area. Like the other close buttons, it goes back to GangMemberPop.
            close.AddTrigger<UI2DSprite>(new EventDelegate(() => { Close(); GangMemberPop.Instance.Show(); }), new Vector2(100, 100)).AddBtnPunchScale<UI2DSprite>();

            var titleLabel = border.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.1045f));
            titleLabel.text = "会员操作";
            var titleBg = titleLabel.gameObject.AddGo("titlebg").AddUISprite("icon58", 4, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            var memberBg = border.gameObject.AddGo("memberBg").AddUISprite("icon19", 4, new Vector2(0, 0.01f), new Vector4(12f, 12f, 12f, 12f), new Vector2(0.722f, 0.122f));
            _memheadSprite = memberBg.gameObject.AddGo("head").AddUISprite("head11", 8, new Vector2(-0.256f, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.207f, 0.117f));
            _memlvLabel = memberBg.gameObject.AddGo("memlv").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.139f, 0.036f), pivot: UIWidget.Pivot.Left);
            _memlvLabel.text = "LV.0";
            _memlvLabel.color = Extension.ParseColor("510800");
            _memnameLabel = memberBg.gameObject.AddGo("memname").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.001f, 0.036f), pivot: UIWidget.Pivot.Left);
            _memnameLabel.text = string.Empty;
            _memnameLabel.color = Extension.ParseColor("510800");

            var positionCaption = memberBg.gameObject.AddGo("mempositionL").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.139f, 0.011f), pivot: UIWidget.Pivot.Left);
            positionCaption.text = "职位";
            positionCaption.color = Extension.ParseColor("510800");
            _mempositionLabel = memberBg.gameObject.AddGo("memposition").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.001f, 0.011f), pivot: UIWidget.Pivot.Left);
            _mempositionLabel.text = string.Empty;
            _mempositionLabel.color = Extension.ParseColor("0042be");
            var powerCaption = memberBg.gameObject.AddGo("memzhanliL").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.139f, -0.014f), pivot: UIWidget.Pivot.Left);
            powerCaption.text = "战力";
            powerCaption.color = Extension.ParseColor("510800");
            _memzhanliLabel = memberBg.gameObject.AddGo("memzhanli").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.001f, -0.014f), pivot: UIWidget.Pivot.Left);
            _memzhanliLabel.text = string.Empty;
            _memzhanliLabel.color = Extension.ParseColor("c90000");
            var contributionCaption = memberBg.gameObject.AddGo("memcontributionL").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.139f, -0.041f), pivot: UIWidget.Pivot.Left);
            contributionCaption.text = "贡献";
            contributionCaption.color = Extension.ParseColor("510800");
            _memcontributionLabel = memberBg.gameObject.AddGo("memcontribution").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.001f, -0.041f), pivot: UIWidget.Pivot.Left);
            _memcontributionLabel.text = string.Empty;
            _memcontributionLabel.color = Extension.ParseColor("005605");


            // The close button sits at the centre. IntialMember shows it only when no other action
            // applies to the viewer.
            _closebtnbg  = border.gameObject.AddGo("close").AddUISprite("icon16", 5, new Vector2(0, -0.0915f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.056f));
            _closebtnbg.AddTrigger<UI2DSprite>(new EventDelegate(() => { Close(); GangMemberPop.Instance.Show(); })).AddBtnPunchScale<UI2DSprite>();
            var closeLabelSprite = _closebtnbg.gameObject.AddGo("l").AddUISprite("gang_close_l", 8, Vector2.zero);

            _closebtnbg.gameObject.SetActive(false);

            // Kick out and remove deputy share the same left position. IntialMember never shows
            // both at once, because one needs an ordinary member as the target and the other needs
            // a deputy.
            _kickoutbtnbg  = border.gameObject.AddGo("kickout").AddUISprite("icon16", 5, new Vector2(-0.185f, -0.0915f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.056f));
            _kickoutbtnbg.AddTrigger<UI2DSprite>(new EventDelegate(KickOut)).AddBtnPunchScale<UI2DSprite>();
            var kickOutLabelSprite = _kickoutbtnbg.gameObject.AddGo("l").AddUISprite("gang_quit_l", 8, Vector2.zero);

            _kickoutbtnbg.gameObject.SetActive(false);


            _removeDeputybtnbg  = border.gameObject.AddGo("removeDeputy").AddUISprite("icon16", 5, new Vector2(-0.185f, -0.0915f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.056f));
            _removeDeputybtnbg.AddTrigger<UI2DSprite>(new EventDelegate(RemoveDeputy)).AddBtnPunchScale<UI2DSprite>();
            var removeDeputyLabelSprite = _removeDeputybtnbg.gameObject.AddGo("l").AddUISprite("gang_removaldeputyleader_l", 8, Vector2.zero);

            _removeDeputybtnbg.gameObject.SetActive(false);


            // Appoint deputy and appoint leader share the same right position, and their show
            // conditions also exclude each other. Appoint deputy needs an ordinary target and
            // appoint leader needs a deputy target.
            _appointDeputybtnbg = border.gameObject.AddGo("appointDeputy").AddUISprite("icon15", 5, new Vector2(0.185f, -0.0915f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.056f));
            _appointDeputybtnbg.AddTrigger<UI2DSprite>(new EventDelegate(AppointDeputy)).AddBtnPunchScale<UI2DSprite>();
            var appointDeputyLabelSprite = _appointDeputybtnbg.gameObject.AddGo("l").AddUISprite("gang_deputyleader_l", 8, Vector2.zero);

            _appointDeputybtnbg.gameObject.SetActive(false);


            _appointLeaderbtnbg = border.gameObject.AddGo("appointLeader").AddUISprite("icon15", 5, new Vector2(0.185f, -0.0915f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.056f));
            _appointLeaderbtnbg.AddTrigger<UI2DSprite>(new EventDelegate(AppointLeader)).AddBtnPunchScale<UI2DSprite>();
            var appointLeaderLabelSprite = _appointLeaderbtnbg.gameObject.AddGo("l").AddUISprite("gang_leader_l", 8, Vector2.zero);

            _appointLeaderbtnbg.gameObject.SetActive(false);


            _memberpopbox.SetActive(false);
        }

        /// <summary>
        /// Hides all six boxes, then opens the one named by type. The match ignores case, so
        /// "Search" and "search" both work. An unknown type closes the popup. For "member",
        /// gangMemberVO must not be null, because IntialMember reads its fields straight away.
        /// </summary>
        public void Show(string type, GangMemberVO gangMemberVO = null)
        {
            // Passes false for autoClose to the base Showup before any box is chosen.
            Showup(false);

            // Every box is reset to (2, 0) and deactivated first. Without this, a box opened
            // earlier would stay visible under the new one.
            _searchpopbox.gameObject.transform.SetPos(2f, 0f);
            _searchpopbox.SetActive(false);
            _createpopbox.gameObject.transform.SetPos(2f, 0f);
            _createpopbox.SetActive(false);
            _managepopbox.gameObject.transform.SetPos(2f, 0f);
            _managepopbox.SetActive(false);
            _setconditionpopbox.gameObject.transform.SetPos(2f, 0f);
            _setconditionpopbox.SetActive(false);
            _setnoticepopbox.gameObject.transform.SetPos(2f, 0f);
            _setnoticepopbox.SetActive(false);
            _memberpopbox.gameObject.transform.SetPos(2f, 0f);
            _memberpopbox.SetActive(false);

            // ToLower is called on type directly, so a null type throws before any case is
            // checked.
            switch (type.ToLower())
            {
                case "search":
                    _searchpopbox.gameObject.transform.SetPos(0f, 0f);
                    _searchpopbox.SetActive(true);
                    // Removes focus from the input and restores its text colour, so the box opens
                    // without keyboard focus and with the default colour. The typed value is left
                    // as it was.
                    _searchValueInput.RemoveFocus();
                    _searchValue.color = defaultColor;
                    break;
                case "create":
                    _createpopbox.gameObject.transform.SetPos(0f, 0f);
                    _createpopbox.SetActive(true);
                    _createNameInput.RemoveFocus();
                    _createName.color = defaultColor;
                    _createNoticeInput.RemoveFocus();
                    _createNotice.color = defaultColor;
                    break;
                case "manage":
                    _managepopbox.gameObject.transform.SetPos(0f, 0f);
                    _managepopbox.SetActive(true);
                    // Reads GangPage.Instance.GangVo, so the manage box can only open after the
                    // gang data has loaded.
                    IntialConditionNotice();
                    break;
                case "setcondition":
                    _setconditionpopbox.gameObject.transform.SetPos(0f, 0f);
                    _setconditionpopbox.SetActive(true);
                    break;
                case "setnotice":
                    _setnoticepopbox.gameObject.transform.SetPos(0f, 0f);
                    _setnoticepopbox.SetActive(true);
                    break;
                case "member":
                    GangPage.Instance.ShowContainer(0);
                    _memberpopbox.gameObject.transform.SetPos(0f, 0f);
                    _memberpopbox.SetActive(true);
                    // Stores the member in the gangMemberVO field. KickOut, RemoveDeputy,
                    // AppointDeputy and AppointLeader later read the Id from that field.
                    IntialMember(gangMemberVO);
                    break;
                default:
                    Close();
                    break;
            }
        }

        public override void Showup(bool autoClose = true)
        {
            base.Showup(autoClose);
        }

        public override void Close()
        {
            base.Close();
        }

        #region 搜索
        /// <summary>
        /// Parses the typed text as an int ID and sends a request with Action 13 and that Id. It
        /// then closes without waiting for a reply. Input that does not parse leaves the popup open
        /// and shows an error.
        /// </summary>
        void SearchSubmit()
        {
            _searchValueInput.RemoveFocus();
            int inid=0;
            try
            {
                // Convert.ToInt32 throws on empty text, on non-digits and on values outside the
                // int range. For example, "12345" gives 12345, while "abc" or "99999999999" goes
                // to the catch block.
                inid = Convert.ToInt32(_searchValueInput.text);
            }
            catch (Exception)
            {
                // Setting ErrorInfo shows the "numbers only" message. The early return means no
                // request is sent.
                GameRoot.Instance.ErrorInfo = "只支持数字搜索";
                return;
            }
            var _message = new GangRQ();
            _message.Action = 13;
            // Name and Notice are set to empty strings so that every field of the request has a
            // value. Only Id carries data for this action.
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = inid;
            _message.Send(true);
            Close();
        }
        #endregion

        #region 创建
        /// <summary>
        /// Checks the inputs in order: the name must not be empty, then the name and the notice
        /// must pass DFAFilter. It then sends Action 1 with both texts and Id 0. The first failed
        /// check shows its error and returns.
        /// </summary>
        void CreateGang()
        {
            if (string.IsNullOrEmpty(_createNameInput.value))
            {
                GameRoot.Instance.ErrorInfo = "帮会名字不能为空";
                return;
            }
            // A true result from DFAFilter.Validate means the name contains a sensitive word, so
            // the request is blocked. An empty notice is allowed because only the name has an
            // empty check.
            if (DFAFilter.Validate(_createNameInput.value))
            {
                GameRoot.Instance.ErrorInfo = "帮会名字中含有敏感词";
                return;
            }
            if (DFAFilter.Validate(_createNoticeInput.value))
            {
                GameRoot.Instance.ErrorInfo = "帮会公告中含有敏感词";
                return;
            }
            var _message = new GangRQ();
            _message.Action = 1;
            _message.Name = _createNameInput.value;
            _message.Notice = _createNoticeInput.value;
            _message.Id=0;
            _message.Send(true);
            // The popup closes as soon as the request is sent. The result comes back later through
            // OnCreateGang.
            Close();
        }

        //创建成功
        public void OnCreateGang(GangVO gangVO)
        {
            // Reply handler for a successful create. It stores the new gang on GangPage, switches
            // the bottom bar to that page and then passes it the gang data. A second Close is
            // harmless if the popup is already shut.
            Close();
            GangPage.Instance.GangVo = gangVO;
            BottomBar.Instance.SwitchPage(GangPage.Instance);
            GangPage.Instance.OnGetGangVO(gangVO);
        }
        #endregion

        #region 管理
        void IntialConditionNotice()
        {
            // Shows the current minimum power as formatted text. For example, Power 1000 gives
            // "战斗力大于1000才可加入" (power above 1000 to join). The condition input's value is not set
            // here, so it keeps whatever was last typed in it.
            _managecondition.text = string.Format("战斗力大于{0}才可加入", GangPage.Instance.GangVo.Power);
            _manageNotice.text = GangPage.Instance.GangVo.Notice;
            // The notice label and the notice input are both seeded with the current notice, so
            // pressing set without editing sends the notice unchanged.
            _manageNoticeInput.value = GangPage.Instance.GangVo.Notice;
        }
        //设置入帮条件提交
        void ManageconditionSubmit()
        {
            // Runs on Return in the condition input. It shows the raw typed value in the label in
            // place of the formatted sentence, until the server confirms.
            _managecondition.text = _manageconditionInput.value;
            _managecondition.color = Extension.ParseColor("510500");
        }
        //修改入会条件
        void SetManagecondition()
        {
            // Starts at -1, but every path that sends the request first overwrites it with the
            // parsed value.
            int power = -1;
            try
            {
                // Input that is empty, non-numeric or too large for int shows the power error and
                // sends nothing. Zero and negative numbers parse without error.
                power = Convert.ToInt32(_manageconditionInput.value);
            }
            catch (Exception)
            {
                GameRoot.Instance.ErrorInfo = "战斗力力需为大于0的数字";
                return;
            }
            // Action 4 carries the new minimum power in the Id field. For example, typing "5000"
            // sends Id 5000.
            var _message = new GangRQ();
            _message.Action = 4;
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = power;
            _message.Send(true);
        }
        public void OnSetManagecondition()
        {
            // Parses the condition input again and does not use the value that was sent. This
            // assumes the input has not changed since SetManagecondition. The new value becomes
            // GangVo.Power and the label goes back to the formatted sentence.
            GangPage.Instance.GangVo.Power= Convert.ToInt32(_manageconditionInput.value);
            _managecondition.text = string.Format("战斗力大于{0}才可加入", GangPage.Instance.GangVo.Power);
            var list = new List<string>();
            list.Add("设置成功");
            GameRoot.Instance.PlayFloatTxt(list);
        }

        /// <summary>
        /// Runs on Return in the notice input. It copies the typed notice into the label locally
        /// and sends nothing.
        /// </summary>
        void ManageNoticeSubmit()
        {
            _manageNotice.text = _manageNoticeInput.value;
            _manageNotice.color = Extension.ParseColor("510500");
        }

        /// <summary>
        /// Blocks the request if DFAFilter flags the notice. Otherwise it sends Action 5 with the
        /// notice text and Id 0. An empty notice is not rejected here.
        /// </summary>
        void SetManageNotice()
        {

            if (DFAFilter.Validate(_manageNoticeInput.value))
            {
                GameRoot.Instance.ErrorInfo = "帮会公告中含有敏感词";
                return;
            }
            var _message = new GangRQ();
            _message.Action = 5;
            _message.Name = string.Empty;
            _message.Notice = _manageNoticeInput.value;
            _message.Id = 0;
            _message.Send(true);
        }
        public void OnSetManageNotice()
        {
            // Passes the current input value to GangPage as the new notice, so the input must
            // still hold the text that was sent.
            GangPage.Instance.OnSetNotice(_manageNoticeInput.value);
            var list = new List<string>();
            list.Add("设置成功");
            GameRoot.Instance.PlayFloatTxt(list);
        }


        #endregion

        #region 成员
       
        /// <summary>
        /// Hides all five member action buttons, so that IntialMember can turn on exactly the set
        /// for the current pair of ranks.
        /// </summary>
        void IntialMemberBtns()
        {
            _closebtnbg.gameObject.SetActive(false);
            _kickoutbtnbg.gameObject.SetActive(false);
            _removeDeputybtnbg.gameObject.SetActive(false);
            _appointDeputybtnbg.gameObject.SetActive(false);
            _appointLeaderbtnbg.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the member labels and chooses the buttons from two ranks: the target's Right and
        /// the viewer's own rank from GangMemberPop.Instance.MeGangMemberVO. Right 1 shows as
        /// leader (帮主), 2 as deputy (副帮主), and any other value as member (帮众).
        /// </summary>
        void IntialMember(GangMemberVO inGangMemberVO)
        {
            gangMemberVO = inGangMemberVO;
            
            _memlvLabel.text = "LV." + gangMemberVO.Level;
            _memnameLabel.text = gangMemberVO.Name;
            if (gangMemberVO.Right == 1)
            {
                _mempositionLabel.text = "帮主";
            }
            else if (gangMemberVO.Right == 2)
            {
                _mempositionLabel.text = "副帮主";
            }
            else
            {
                _mempositionLabel.text = "帮众";
            }

            _memzhanliLabel.text = gangMemberVO.Power.ToString();
            _memcontributionLabel.text = gangMemberVO.GangValue.ToString();


            // The buttons must be reset before the branch below. The popup is reused, so without
            // the reset, buttons from the last member shown would stay visible.
            IntialMemberBtns();
            // Leader as target: the viewer only gets close. Deputy as target: a leader viewer gets
            // remove deputy and appoint leader, anyone else gets close. Any other target: a leader
            // or deputy viewer gets kick and appoint deputy, anyone else gets close.
            if (gangMemberVO.Right == 1)
            {
                _closebtnbg.gameObject.SetActive(true);
            }
            else if (gangMemberVO.Right == 2)
            {

                // Reads MeGangMemberVO without a null check, so GangMemberPop must already hold
                // the viewer's own member record.
                if (GangMemberPop.Instance.MeGangMemberVO.Right == 1)
                {
                    _removeDeputybtnbg.gameObject.SetActive(true);
                    _appointLeaderbtnbg.gameObject.SetActive(true);
                }
                else
                {
                    _closebtnbg.gameObject.SetActive(true);
                }

            }
            else
            {
                if (GangMemberPop.Instance.MeGangMemberVO.Right == 1 || GangMemberPop.Instance.MeGangMemberVO.Right == 2)
                {
                    _kickoutbtnbg.gameObject.SetActive(true);
                    _appointDeputybtnbg.gameObject.SetActive(true);
                }
                else
                {
                    _closebtnbg.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Sends Action 8 with the stored member's Id. It needs a member set by an earlier
        /// Show("member", ...), because it reads gangMemberVO.Id directly.
        /// </summary>
        void KickOut()
        {
            var _message = new GangRQ();
            _message.Action = 8;
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = gangMemberVO.Id;
            _message.Send(true);
        }
        /// <summary>
        /// Handles both sides of a kick. Type 0 confirms this client's kick and closes the popup.
        /// Type 1 tells this client that it was removed. Any other Type is ignored.
        /// </summary>
        public void OnKickOut(GangKickedRP inGangKickedRP)
        {
            if (inGangKickedRP.Type == 0)
            {
                Close();
                var list = new List<string>();
                list.Add("踢人成功");
                GameRoot.Instance.PlayFloatTxt(list);
            }
            else if (inGangKickedRP.Type == 1)
            {
                // The gang id is cleared to 0 and the page's gang data is set to null, so gang
                // data from before the kick is not reused.
                GameRoot.Instance.CurClient.GangId = 0;
                GangPage.Instance.GangVo = null;
                // Switches to GangPrePage only when the gang page is the current page. On any
                // other page the user stays where they are.
                if (BottomBar.Instance.CurPage == GangPage.Instance)
                {
                    BottomBar.Instance.SwitchPage(GangPrePage.Instance);
                }
                var list = new List<string>();
                list.Add("您已被踢出帮会");
                GameRoot.Instance.PlayFloatTxt(list);
            }
        }
        /// <summary>
        /// Sends Action 16 with the stored member's Id. Only a leader viewing a deputy sees this
        /// button.
        /// </summary>
        void RemoveDeputy()
        {
            var _message = new GangRQ();
            _message.Action = 16;
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = gangMemberVO.Id;
            _message.Send(true);
        }
        /// <summary>
        /// Type 0 confirms this client's removal of a deputy and closes the popup. Type 1 means
        /// this client lost its deputy rank. Its own rank is then set to 3 and the member list is
        /// refreshed.
        /// </summary>
        public void OnRemoveDeputy(GangDownRightRP inGangDownRightRP)
        {
            if (inGangDownRightRP.Type == 0)
            {
                Close();
                var list = new List<string>();
                list.Add("解除副帮主成功");
                GameRoot.Instance.PlayFloatTxt(list);
            }
            else if (inGangDownRightRP.Type == 1)
            {
                if (GangMemberPop.Instance.MeGangMemberVO != null)
                {
                    // Rank 3 matches neither 1 nor 2, so IntialMember treats this client as an
                    // ordinary member from now on and offers it only the close button.
                    GangMemberPop.Instance.MeGangMemberVO.Right = 3;
                }
                // The member list is fetched again only if GangMemberPop is the popup on screen.
                // Otherwise it is left alone until it is next opened.
                if (GameRoot.Instance.CurPop == GangMemberPop.Instance)
                {
                    GangMemberPop.Instance.GetMembers();
                }
                var list = new List<string>();
                list.Add("您已被解除副帮主");
                GameRoot.Instance.PlayFloatTxt(list);
            }
        }
        /// <summary>
        /// Sends Action 6 with the stored member's Id. Only a leader or deputy viewing an ordinary
        /// member sees this button.
        /// </summary>
        void AppointDeputy()
        {
            var _message = new GangRQ();
            _message.Action = 6;
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = gangMemberVO.Id;
            _message.Send(true);
        }
        /// <summary>
        /// Type 0 confirms this client's appointment of a deputy and closes the popup. Type 1 means
        /// this client was promoted. Its rank becomes 2 and the list refreshes if it is showing.
        /// </summary>
        public void OnAppointDeputy(GangUpRightRP inGangUpRightRP)
        {
            if (inGangUpRightRP.Type == 0)
            {
                Close();
                var list = new List<string>();
                list.Add("设置副帮主成功");
                GameRoot.Instance.PlayFloatTxt(list);
            }
            else if (inGangUpRightRP.Type == 1)
            {
                if (GangMemberPop.Instance.MeGangMemberVO != null)
                {
                    GangMemberPop.Instance.MeGangMemberVO.Right = 2;
                }
                if (GameRoot.Instance.CurPop == GangMemberPop.Instance)
                {
                    GangMemberPop.Instance.GetMembers();
                }
                var list = new List<string>();
                list.Add("您已被提升为副帮主");
                GameRoot.Instance.PlayFloatTxt(list);
            }
        }
        /// <summary>
        /// Sends Action 7 with the stored member's Id. Only a leader viewing a deputy sees this
        /// button.
        /// </summary>
        void AppointLeader()
        {
            var _message = new GangRQ();
            _message.Action = 7;
            _message.Name = string.Empty;
            _message.Notice = string.Empty;
            _message.Id = gangMemberVO.Id;
            _message.Send(true);
        }
        /// <summary>
        /// Type 0 means this client handed the leader role to someone else. Type 1 means this
        /// client received it. In both cases the local rank is updated before the member list is
        /// reloaded.
        /// </summary>
        public void OnAppointLeader(GangChangeMasterRP inGangChangeMasterRP)
        {
            if (inGangChangeMasterRP.Type == 0)
            {
                Close();
                // After handing over the role, the former leader's rank is set to 3 (ordinary),
                // not 2. So this client's next member views offer only the close button.
                if (GangMemberPop.Instance.MeGangMemberVO != null)
                {
                    GangMemberPop.Instance.MeGangMemberVO.Right = 3;
                }
                if (GameRoot.Instance.CurPop == GangMemberPop.Instance)
                {
                    GangMemberPop.Instance.GetMembers();
                }
                var list = new List<string>();
                list.Add("移交帮主成功");
                GameRoot.Instance.PlayFloatTxt(list);
            }
            else if (inGangChangeMasterRP.Type == 1)
            {
                // Rank 1 lets IntialMember offer this client the leader's remove deputy and
                // appoint leader buttons on deputies, and kick and appoint deputy on ordinary
                // members.
                if (GangMemberPop.Instance.MeGangMemberVO != null)
                {
                    GangMemberPop.Instance.MeGangMemberVO.Right = 1;
                }
                if (GameRoot.Instance.CurPop == GangMemberPop.Instance)
                {
                    GangMemberPop.Instance.GetMembers();
                }
                var list = new List<string>();
                list.Add("您已被提升为帮主");
                GameRoot.Instance.PlayFloatTxt(list);
            }
        }
        #endregion
        protected void Update()
        {
        }
    }
}
