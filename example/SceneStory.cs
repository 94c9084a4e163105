// The scene's part for the storyline and the tutorials: the story window's answers and reward
// cards; the guided tutorial's button, panel, coins and its BuySlot, CollectTax and Train1
// steps; the first-run tutorial's windows by Code; the building tutorial's steps on the hero panel.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TutorialType = AdditionalTutor.TutorialType;

public static partial class Scene
{
    static partial void WireStory()
    {
        // The message, answers and continue button in storyLineWindows; the reward cards (gold,
        // crystals, exp, item, dust) in the reward content.
        StorylineController story = Get<StorylineController>();
        Transform lines = StoryGet<GameObject>(story, "storyLineWindows").transform;
        Transform message = StoryGet<GameObject>(story, "messageContent").transform;
        Transform answers = StoryGet<GameObject>(story, "buttonsContent").transform;
        RewardController rewards = StoryGet<RewardController>(story, "rewardController");
        foreach (Transform part in new[] { message, answers, StoryGet<GameObject>(story, "continueButton").transform, rewards.transform })
            part.SetParent(lines, false);
        StoryGet<Text>(story, "messageText").transform.SetParent(message, false);
        Text[] labels = StoryGet<Text[]>(story, "buttonText");
        for (int i = 0; i < labels.Length; i++)
        {
            int answer = i;
            labels[i].transform.SetParent(StoryButton("Answer" + i, answers, () => story.ButtonAnswer(answer)), false);
        }
        StoryGet<GameObject>(story, "storyEndWindow").SetActive(false);
        Transform content = StoryGet<GameObject>(rewards, "rewardContent").transform;
        StoryRewardItem[] cards = StoryGet<StoryRewardItem[]>(rewards, "rewardCards");
        string[] resources = { "Label_Gold", "Label_Crystals", "Label_Exp", "Label_Item", "Label_MagicDust" };
        for (int i = 0; i < cards.Length; i++)
        {
            if (i < resources.Length)
                StorySet(cards[i], "resLabel", resources[i]);
            cards[i].transform.SetParent(content, false);
            cards[i].gameObject.SetActive(false);
        }
        content.gameObject.SetActive(false);

        // The scene's TutorialButton shows its name and mark on a panel; the description panel.
        AdditionalTutor tutor = Get<AdditionalTutor>();
        TutorialButton button = Get<TutorialButton>();
        Object.DestroyImmediate(StoryGet<TutorialButton>(tutor, "tutorButton").gameObject);
        StorySet(tutor, "tutorButton", button);
        Transform label = StoryButton("Label", StoryButton("Panel", button.transform, null), tutor.startTutor);
        StoryGet<TextMeshProUGUI>(button, "tutorName").transform.SetParent(label, false);
        StoryGet<Text>(button, "tutorType").transform.SetParent(label, false);
        StoryGet<GameObject>(button, "mark").transform.SetParent(label, false);
        GameObject panel = StoryGet<GameObject>(tutor, "panel");
        StoryGet<Text>(tutor, "panelText").transform.SetParent(panel.transform, false);
        panel.AddComponent<Button>().onClick.AddListener(tutor.closeBlackWindow);
        panel.SetActive(false);
        Object.DestroyImmediate(tutor.coinsPrefab);
        tutor.coinsPrefab = Prefab(typeof(ObjectFlyController));

        // BuySlot: an arrow at the team's slots, then (SlotWindow open) at its buy button.
        // CollectTax: the description, an arrow at the treasury button, then (the treasury open)
        // at its collect button; closing it at step 3 checks the goal.
        HeroPanel heroes = Get<HeroPanel>();
        foreach (Object placeholder in new Object[] { heroes.BuySlotWindow.gameObject, heroes.CardPrefab, heroes.SelectedCard.gameObject })
            Object.DestroyImmediate(placeholder);
        heroes.BuySlotWindow = Get<SlotWindow>();
        heroes.CardPrefab = Prefab(typeof(HeroCard));
        heroes.CardPrefab.name = "HeroCardBotomPanel";
        RectTransform slots = (RectTransform)heroes.CardRoot;
        RectTransform buy = (RectTransform)StoryButton("BuyButton", Get<SlotWindow>().transform, Get<SlotWindow>().Buy);
        RectTransform treasury = (RectTransform)StoryButton("TaxesButton", Get<Interface>().transform, () =>
        {
            Get<TaxesWindow>().gameObject.SetActive(true);
            tutor.actionTutorial(TutorialType.CollectTax, 2);
        });
        // Train1 (no goal check): the description, an arrow at the left of the training button,
        // then (the training window open) at its first training, then at the window while
        // trainings go on.
        RectTransform training = (RectTransform)Get<TrainingWindow>().transform;
        RectTransform train = (RectTransform)StoryButton("TrainButton", Get<Interface>().transform, () =>
        {
            training.gameObject.SetActive(true);
            tutor.actionTutorial(TutorialType.Train1, 2);
        });
        Array guides = Array.CreateInstance(typeof(AdditionalTutor).GetNestedType("TutorialInfo", BindingFlags.NonPublic), 3);
        guides.SetValue(StoryGuide(TutorialType.BuySlot, tutor.checkBuySlot, new[] { slots, buy }, tutor.settingArrow, tutor.settingArrow), 0);
        guides.SetValue(StoryGuide(TutorialType.CollectTax, tutor.checkTaxes, new[] { null, treasury, (RectTransform)Get<TaxesWindow>().CollectButton.transform }, tutor.blackWindow, tutor.settingArrow, tutor.settingArrow), 1);
        guides.SetValue(StoryGuide(TutorialType.Train1, () => { }, new[] { null, train, training, training }, tutor.blackWindow, tutor.settingArrow, () => tutor.setDynamicArrowTarget(0), tutor.settingArrow), 2);
        Array trainSteps = StoryGet<Array>(guides.GetValue(2), "steps");
        object trainStep = trainSteps.GetValue(1);
        StorySet(trainStep, "arrowDirection", AdditionalTutor.Arrow.Directions.Left);
        trainSteps.SetValue(trainStep, 1);
        StorySet(tutor, "tutorial", guides);

        // First-run tutorial: a window and a back for each Code 1..33; the management panel in the
        // interface, below the windows; the map's cities; the buildings window's cards.
        TutorialController first = Get<TutorialController>();
        first.TutorialWindows = new List<TutorialWindow>();
        first.TutorialBack = new List<TutorialWindow>();
        for (int code = 1; code <= 33; code++)
        {
            first.TutorialWindows.Add(StoryAdd<TutorialWindow>("TutorialWindow" + code, first.AllTutorial.transform));
            first.TutorialBack.Add(StoryAdd<TutorialWindow>("TutorialBack" + code, first.AllTutorial.transform));
            first.TutorialWindows[code - 1].Code = first.TutorialBack[code - 1].Code = code;
        }
        Get<ManagePanel>().transform.SetParent(Get<Interface>().transform, false);
        Get<ManagePanel>().transform.SetAsFirstSibling();
        MapController map = Get<MapController>();
        for (int city = 1; city <= 7; city++)
        {
            map.Cities.Add(StoryAdd<Building>("City" + city, map.MapRoot));
            map.Cities[city - 1].CityID = city;
            map.Cities[city - 1].transform.localPosition = new Vector3(500 * ((city - 1) % 4) - 700, 300 - 200 * city, 0);
        }
        BuildingPanel buildings = Get<BuildingsWindow>().panel;
        for (int id = 1; id <= 2; id++)
        {
            buildings.cardList.Add(StoryAdd<BuildingCard>("BuildingCard" + id, buildings.transform));
            buildings.cardList[id - 1].BuildingID = id;
        }

        // Building tutorial (the guided tutorial's arrow): 1000 picks the first hero; 1001 opens
        // the locked third slot and buys it; 1002 opens the hire list at the open third slot.
        BuildingTutorial building = Get<BuildingTutorial>();
        Object.DestroyImmediate(building.transform.Find("arrowController").gameObject);
        building.arrowController = tutor.arrowController;
        building.text.gameObject.AddComponent<TextMeshProUGUI>();
        foreach (Transform part in new Transform[] { building.mask, building.button, building.text })
            part.SetParent(building.bg.transform, false);
        building.bg.SetActive(false);
        for (int i = 0; i < ArraySize; i++)
        {
            Object.DestroyImmediate(tutor.transform.Find("tutorial" + i).gameObject);
            Object.DestroyImmediate(building.transform.Find("tutorInfos" + i).gameObject);
        }
        Rect text = new Rect(0, -200, 600, 120);
        BuildingTutorial.Step card = new BuildingTutorial.Step { maskTarget = slots, root = slots, textPos = text };
        BuildingTutorial.Step third = card;
        third.childPos = 2;
        building.tutorInfos = new[]
        {
            new BuildingTutorial.TutorialInfo { ID = 1000, steps = new[] { card, new BuildingTutorial.Step { arrowTarget = slots, textPos = text }, new BuildingTutorial.Step { buttonPos = new Vector2(0, -300), textPos = text } } },
            new BuildingTutorial.TutorialInfo { ID = 1001, steps = new[] { third, new BuildingTutorial.Step { maskTarget = buy, buttonToClick = buy.GetComponent<Button>(), textPos = text } } },
            new BuildingTutorial.TutorialInfo { ID = 1002, steps = new[] { third, new BuildingTutorial.Step { textPos = text } } }
        };
    }

    // A guided tutorial: each step's arrow target and action, and its goal check.
    private static object StoryGuide(TutorialType type, UnityAction check, RectTransform[] targets, params UnityAction[] actions)
    {
        Type stepType = typeof(AdditionalTutor).GetNestedType("TutorialSteps", BindingFlags.NonPublic);
        Array steps = Array.CreateInstance(stepType, actions.Length);
        for (int i = 0; i < steps.Length; i++)
        {
            object step = Activator.CreateInstance(stepType);
            StorySet(step, "arrowTarget", targets[i]);
            StorySet(step, "action", new UnityEvent());
            StoryGet<UnityEvent>(step, "action").AddListener(actions[i]);
            steps.SetValue(step, i);
        }
        object info = Activator.CreateInstance(typeof(AdditionalTutor).GetNestedType("TutorialInfo", BindingFlags.NonPublic));
        StorySet(info, "type", type);
        StorySet(info, "steps", steps);
        StorySet(info, "endCondition", new UnityEvent());
        StoryGet<UnityEvent>(info, "endCondition").AddListener(check);
        return info;
    }

    private static T StoryGet<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    private static void StorySet(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static T StoryAdd<T>(string name, Transform parent) where T : Component
    {
        return Child(name, parent).gameObject.AddComponent<T>();
    }

    private static Transform StoryButton(string name, Transform parent, UnityAction press)
    {
        Button button = StoryAdd<Button>(name, parent);
        if (press != null)
            button.onClick.AddListener(press);
        return button.transform;
    }
}
