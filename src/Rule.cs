/*
 * Pairs a swipe direction with a type's spawn-chance range (min_, max_].
 */
using UnityEngine;

public struct Rule{
	public GameSystemManager.SwipeDirection direction_;
	public float min_;
	public float max_;
	public Rule(GameSystemManager.SwipeDirection direction, float min, float max){
		direction_ = direction;
		min_ = min;
		max_ = max;
	}
}
