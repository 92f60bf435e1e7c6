/*
 * Plain data holder for a level's status, name and id.
 */
using UnityEngine;

public class A0029_Level 
{
	private A0029_LevelStatus levelStatus;
	private string name;
	private int id;
}
