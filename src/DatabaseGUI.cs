/*
 * Draws an IMGUI form for one account record and a status line beneath it. The record has a key
 * set to a fresh GUID at Start, an account id, an account type chosen from three labels and an
 * integer rating. Each button only updates displayHudMessage and the list state; the entered
 * values stay in this component's fields. OnGUI_Database uses GUILayout, so it must be called from
 * inside an OnGUI pass. Its Begin and End calls are paired, which keeps the caller's layout
 * balanced.
 */
using UnityEngine;
using System;

public class DatabaseGUI : MonoBehaviour {

    /// <summary>
    /// Index into accountTypeStrings chosen by the toolbar; 0 selects the first label.
    /// </summary>
    private int selectedAccountType = 0;
    private string[] accountTypeStrings = { "Game Center", "Openfeint", "AT&T" };
    private string internalAccountID = string.Empty;
    private string accountID = "tester_1";

    private int eloRating = 45;
    private bool enableRefreshListButton = true;
    private string displayHudMessage = string.Empty;

    /// <summary>
    /// Keys drawn as rows, each with Read/Edit and Delete buttons; starts empty, and Delete resets
    /// it to empty.
    /// </summary>
    private string[] internalAccountIDs = new string[0];

    void Start()
    {
        generateNewGUID();
    }


    public void OnGUI_Database() {
        GUILayout.BeginVertical();
        GUILayout.Space(20);

        GUILayout.Label("Database write demo for Bucket = acccount");
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Database key: ");
        internalAccountID = GUILayout.TextField(internalAccountID, GUILayout.MinWidth(100));
        GUILayout.Label("(internal accountID)");
        if (GUILayout.Button("New GUID", GUILayout.Width(120), GUILayout.Height(25))) {
            generateNewGUID();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("account id: ");
        accountID = GUILayout.TextField(accountID, GUILayout.MinWidth(120), GUILayout.MaxWidth(120));

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();
        GUILayout.Label("Account type: ");
        selectedAccountType = GUILayout.Toolbar(selectedAccountType, accountTypeStrings);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("ELO rating: ");
        // The rating is edited as text and kept only when it parses as an int. Otherwise the
        // previous value is redrawn on the next pass, so typing "4x" or clearing the field leaves
        // eloRating at its old value, e.g. 45.
        string strQuids = GUILayout.TextField(eloRating.ToString() , GUILayout.MinWidth(120), GUILayout.MaxWidth(120));
        int parsedRating;
        if (int.TryParse(strQuids, out parsedRating)) {
            eloRating = parsedRating;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginVertical();
        // Built from the current skin's label style on every pass and tinted green for the status
        // line.
        GUIStyle smallRedTextStyle = new GUIStyle(GUI.skin.label);
        smallRedTextStyle.normal.textColor = Color.green;
        GUILayout.Label(displayHudMessage, smallRedTextStyle);
        GUILayout.EndVertical();

        GUILayout.Space(10);
        if (GUILayout.Button("Write to database", GUILayout.Width(120), GUILayout.Height(25))) {
            displayHudMessage = "SaveAccount RPC sent to server";
        }

        GUILayout.Space(10);
        // GUI.enabled greys out the refresh button while enableRefreshListButton is false. It is
        // switched back right after the button, so the controls drawn later stay interactive.
        if (!enableRefreshListButton) {
            GUI.enabled = false;
        }
        if (GUILayout.Button("Get/Refresh Account list", GUILayout.Width(210), GUILayout.Height(25))) {
            enableRefreshListButton = false;
            displayHudMessage = "Get Account list RPC sent to server";
        }
        if (!enableRefreshListButton) {
            GUI.enabled = true;
        }

        foreach (string key in internalAccountIDs) {
            GUILayout.BeginHorizontal();
            GUILayout.Label(key + " ");
            if (GUILayout.Button("Read/Edit", GUILayout.Height(25))) {
                displayHudMessage = "LoadAccount RPC sent to server";
            }
            GUILayout.Space(10);
            if (GUILayout.Button("Delete", GUILayout.Height(25))) {
                displayHudMessage = "DeleteAccount RPC sent to server";
                // Deleting any row empties the whole list and disables the refresh button. The
                // foreach keeps enumerating the array it started with, so the remaining rows are
                // still drawn on this pass.
                internalAccountIDs = new string[0];
                enableRefreshListButton = false;
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }


        GUILayout.EndVertical();
    }

    private void RefreshAccountList() {
    }

    /// <summary>
    /// Generates the new GUID.
    /// </summary>
    private void generateNewGUID()
    {
        // Replaces the key field with a new random GUID in its default text form: 32 hex digits in
        // five hyphen-separated groups.
        internalAccountID = System.Guid.NewGuid().ToString();
    }
}
