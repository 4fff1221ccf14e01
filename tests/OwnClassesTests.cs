using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OwnClassesTests : Play
{
    static Image Button(string name)
    {
        GameObject go = new GameObject(name, typeof(Image), typeof(Button));
        return go.GetComponent<Image>();
    }

    [Fact]
    public void GameHubJoinsTheInventoryAndItsStartingKit()
    {
        SceneManager.RegisterScene("hub", () =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            ResourceManager rm = new GameObject("ResourceManager").AddComponent<ResourceManager>();
            rm.btnTools = Button("Tools");
            rm.btnWeapons = Button("Weapons");
            rm.btnPotions = Button("Potions");
            rm.btnHouse = Button("House");
            rm.resources = new[] { new ResourceItem { resType = ResType.AXE_00, name = "Axe" } };
            MsgManager msg = new GameObject("MsgManager").AddComponent<MsgManager>();
            msg.msgText = new[] { new GameObject("Row", typeof(Text)).GetComponent<Text>() };
            new GameObject("Inventory").AddComponent<InventoryController>();
        });
        SceneManager.LoadScene("hub");
        Engine.Frames(2);

        List<Item> items = InventoryController.Instance.playerItems;
        Assert.Equal(10, items.Count);
        Assert.Equal(ResType.AXE_00, items[0].resType);
        Assert.Equal(12, items[9].amount);
        Assert.Same(GameManager.Instance, Singleton<GameManager>.Instance);
        Assert.Equal("+ 1 Axe", FirstMessage());
    }

    static string FirstMessage()
    {
        return Object.FindObjectOfType<MsgManager>().msgText[0].text;
    }
}
