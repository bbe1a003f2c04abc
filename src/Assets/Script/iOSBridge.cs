/*
 * Signs the local player into Game Center through Social.localUser.Authenticate and logs the
 * result. The callback runs later, not during Start. The notification dictionary is created in
 * Start, so its getter returns null before Start has run.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class iOSBridge : MonoBehaviour {

    private Dictionary<string, string> _dNotificationData;

    void Start() {
        _dNotificationData = new Dictionary<string, string>();
        initGameCenter();
    }


    private void initGameCenter() {
        GameCenterPlatform _c = new GameCenterPlatform();

        Social.localUser.Authenticate((bool success) => {
            if (success) {
                Debug.Log("GameCenter: success : " + success);
            }
            else {
                Debug.Log("GameCenter: success : " + success + " : fuck this shit");
            }
        });
    }


    void Update () {
	
	}

    public void setInAppNotifications(string _sNotificationData) {
        Debug.Log("karel je pan : " + _sNotificationData);
    }

    //obsluha upozorneni

    public Dictionary<string, string> getInAppNotificationData {
        get { return _dNotificationData; }
    }


}
