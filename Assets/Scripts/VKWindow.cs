/*
 * Shows a user's avatar, name and ID, adding an "ID:" prefix to the ID. Loader is a coroutine that
 * downloads an image and sets it as the avatar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VKWindow : MonoBehaviour {

    public Image Avatar;
    public TextMeshProUGUI NikName;
    public TextMeshProUGUI ValueID;

    public static VKWindow Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Set(Sprite AvatarImage, string UserName, string UserID)
    {
        Avatar.sprite = AvatarImage;
        NikName.text = UserName;
        ValueID.text = "ID:" + UserID;
    }

    public void OpenProfile()
    {
    }

    public void GoToCommunity(bool VKGameCommunity)
    {
    }

    public IEnumerator Loader()
    {
        WWW www = new WWW("https://avatars.example/avatar.jpg");
        yield return www;
        // The whole texture becomes the sprite, with its pivot at the bottom-left corner, and the
        // image is then resized to the sprite's native size.
        Avatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        Avatar.SetNativeSize();
    }

}
