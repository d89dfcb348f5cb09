/*
 * Finds the registered airplane nearest to a point within a maximum distance, optionally limited
 * by a caller filter, by scanning every airplane AirplaneManager holds.
 */
using UnityEngine;

public sealed class AirplaneFinder {
    public delegate bool AirplaneFilter(Airplane target);

    private readonly AirplaneManager manager;

    // Public Methods

    public AirplaneFinder(AirplaneManager manager) {
        this.manager = manager;
    }

    /// <summary>
    /// Returns null when no airplane passes the filter within maxDistance. When two distances are
    /// equal, the earlier airplane in the list is kept, because the comparison is strict.
    /// </summary>
    public Airplane FindClosestOne(Vector2 position, float maxDistance, AirplaneFilter filter = null) {
        var minDistance = float.MaxValue;
        Airplane closestTarget = null;

        foreach (var target in manager.Airplanes) {
            if (filter == null || filter(target)) {
                var distance = (target.transform.position.ToVec2() - position).magnitude;

                if (distance > maxDistance) {
                    continue;
                }

                if (minDistance > distance) {
                    // set temp values
                    minDistance = distance;
                    closestTarget = target;
                }
            }
        }

        return closestTarget;
    }
}
