/*
 * Lets the room owner switch a Photon room between 2, 3 and 4 player layouts. Each click handler
 * sets the room's player cap, shows the matching selector and map panel while hiding the other
 * two, and lists the room publicly only while seats remain. It then calls CheckSelectedMap, which
 * reads which panel is now active, so the panels must be switched first, and finally asks
 * PvpController to recheck readiness.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class MapSelectManager : MonoBehaviour
{
    public GameObject select2pGo;
    public GameObject select3pGo;
    public GameObject select4pGo;
    public GameObject mapPanel2p;
    public GameObject mapPanel3p;
    public GameObject mapPanel4p;
    public UICenterOnChild uiCenter2p;
    public UICenterOnChild uiCenter3p;
    public UICenterOnChild uiCenter4p;
    public Transform trans2pGrid;
    public Transform trans3pGrid;
    public Transform trans4pGrid;
    public Transform transHighlight;
    public int mapPlayer;
    public int mapNumber;
    public UIScrollView mScrollView;
    public UILabel maptext;

    public void clicked2p()
    {
        // The cap is lowered only if the current players fit; with three in the room the layout
        // stays as it was, yet visibility and map are still rechecked.
        if (PhotonNetwork.room.playerCount <= 2) {
            PhotonNetwork.room.maxPlayers = 2;
            select2pGo.SetActive (true);
            mapPanel2p.SetActive (true);
            select3pGo.SetActive (false);
            select4pGo.SetActive (false);
            mapPanel3p.SetActive (false);
            mapPanel4p.SetActive (false);
        }
        // With one player the room stays listed so others can join; at two it is full and hidden.
        if (PhotonNetwork.room.playerCount < 2) {
            PhotonNetwork.room.visible = true;
        } else {
            PhotonNetwork.room.visible = false;
        }
        CheckSelectedMap ();
        PvpController.Instance.CheckIfEnoughReady ();
    }

    public void clicked3p()
    {
        if (PhotonNetwork.room.playerCount <= 3) {
            PhotonNetwork.room.maxPlayers = 3;
            select3pGo.SetActive (true);
            mapPanel3p.SetActive (true);
            select2pGo.SetActive (false);
            select4pGo.SetActive (false);
            mapPanel2p.SetActive (false);
            mapPanel4p.SetActive (false);
        }
        if (PhotonNetwork.room.playerCount < 3) {
            PhotonNetwork.room.visible = true;
        } else {
            PhotonNetwork.room.visible = false;
        }
        CheckSelectedMap ();
        PvpController.Instance.CheckIfEnoughReady ();
    }

    public void clicked4p()
    {
        // Four is the largest layout, so it is applied without a player check.
        PhotonNetwork.room.maxPlayers = 4;
        select4pGo.SetActive (true);
        mapPanel4p.SetActive (true);
        select3pGo.SetActive (false);
        select2pGo.SetActive (false);
        mapPanel3p.SetActive (false);
        mapPanel2p.SetActive (false);
        if (PhotonNetwork.room.playerCount < 4) {
            PhotonNetwork.room.visible = true;
        } else {
            PhotonNetwork.room.visible = false;
        }
        CheckSelectedMap ();
        PvpController.Instance.CheckIfEnoughReady ();
    }

    public void CheckSelectedMap()
    {
        // Fallback of 1, 2 or 3, kept only if the grid has no children.
        mapNumber = UnityEngine.Random.Range(1, 4);
        float minValue = float.MaxValue;
        Transform finalTrans = null;
        // The map of the shown size's grid that sits under the highlight, its number on its label.
        Transform grid = mapPanel4p.activeSelf ? trans4pGrid : mapPanel3p.activeSelf ? trans3pGrid : trans2pGrid;
        foreach (Transform map in grid)
        {
            float distance = Vector3.Distance(map.position, transHighlight.position);
            // Strict comparison keeps the first child when distances are equal.
            if (distance < minValue)
            {
                minValue = distance;
                finalTrans = map;
            }
        }
        if (finalTrans != null)
        {
            // int.Parse throws if the label text is not a whole number.
            mapNumber = int.Parse(finalTrans.GetComponentInChildren<UILabel>(true).text);
        }
        maptext.text = mapNumber.ToString();
    }
}
