/*
 * Shows a live leaderboard of airplanes sorted by SizeScore, highest first. The top slots fill
 * from the sorted list, and surplus slots are hidden. A separate row shows the player's own rank
 * when it falls outside the top three. Refreshes are throttled in Update and do nothing while
 * active is false.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class RankingUI : MonoBehaviour
{
    /// <summary>
    /// Reused scratch list that is cleared and refilled from the manager on each refresh before
    /// sorting.
    /// </summary>
    private readonly List<Airplane> airplanes = new List<Airplane>(5);
    
    public RankingItem[] items;
    public RankingItem myItem;
    public bool active;

    private AirplaneManager airplaneManager;
    private float lastUpdate;

    private void Awake()
    {
        airplaneManager = ServiceLocator.GetService<AirplaneManager>();
    }

    private void Update()
    {
        // Refreshes only when more than 0.25 s have passed since the last one, so at most about
        // four times a second.
        if (Time.time - lastUpdate <= 0.25f)
            return;

        lastUpdate = Time.time;
        UpdateUi();
    }

    public void UpdateUi()
    {
        if (!active)
            return;

        airplanes.Clear();
        airplanes.AddRange(airplaneManager.Airplanes);
        airplanes.Sort(CompareAirplane);

        // Only as many slots as there are airplanes get filled: with 3 airplanes and 5 items,
        // itemCount is 3 and deactivateCount is 2.
        int itemCount = Mathf.Min(airplanes.Count, items.Length);
        int deactivateCount = items.Length - itemCount;

        // 나의 순위 표시
        var player = airplaneManager.CurrentPlayer;
        var playerAirplane = player ? player.Airplane : null;
        if (playerAirplane)
        {
            // 나의 순위를 찾음
            int playerRank = GetPlayerRank(airplanes);
            // Ranks 1 to 3 already appear in the top slots, so the extra row is for rank 4 and
            // beyond. A rank of 0, where the player's airplane is not in the list, also hides it.
            bool showMine = playerRank > 3;
            myItem.gameObject.SetActive(showMine);
            if (showMine)
                myItem.SetItem(true, playerRank, playerAirplane.AirplaneName, playerAirplane.SizeScore);
        }
        else
        {
            myItem.gameObject.SetActive(false);
        }

        // 상위 순위 표시
        for (int i = 0; i < itemCount; ++i)
        {
            var airplane = airplanes[i];
            // The player's own entry among the top slots is flagged so that the row can be drawn
            // differently.
            var isMine = player != null && airplane == playerAirplane;
            items[i].SetItem(isMine, i + 1, airplane.AirplaneName, airplane.SizeScore);
            items[i].gameObject.SetActive(true);
        }

        // 나머지 숨김
        for (int i = items.Length - deactivateCount; i < items.Length; ++i)
        {
            // The loop starts at itemCount, so with 3 airplanes and 5 items, slots 3 and 4 are
            // hidden.
            items[i].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Returns a 1-based rank, -1 when there is no current player, and 0 when the player's airplane
    /// is not in the list.
    /// </summary>
    private int GetPlayerRank(List<Airplane> list)
    {
        if (airplaneManager.CurrentPlayer == null)
            return -1;

        // IndexOf는 0부터임.
        return list.IndexOf(airplaneManager.CurrentPlayer.Airplane) + 1;
    }

    /// <summary>
    /// Compares b against a so that List.Sort orders by SizeScore in descending order.
    /// </summary>
    private int CompareAirplane(Airplane a, Airplane b)
    {
        // reversed arguments
        return b.SizeScore.CompareTo(a.SizeScore);
    }
}
