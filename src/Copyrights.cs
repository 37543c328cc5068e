using UnityEngine;

public class Copyrights : MonoBehaviour {
    void Start()
    {
        GetComponent<UILabel>().text = "©2018 Cytera/Alrizo                 ©2018 NORTHSTAR\n SKY SAGA © & ™ Fenlalor Ltd.  All rights reserved.  Used under authorization.";
    }
}
