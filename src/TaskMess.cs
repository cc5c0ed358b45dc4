/*
 * Serializable record of one task's object, with its award, finish and selection flags.
 */
using System;
using UnityEngine;

[Serializable]
public  class TaskMess
{
    public int index;
    public GameObject taskObj;
    public bool isGetAward;
    public bool isFinishi;
    public bool isBeChoice;
}
