/*
 * Whether a workspace is the main one or standalone; Single is implicitly 1.
 */
using System;

namespace ZenleTec.Modules.Entities.WorkSpace
{
    public enum EWorkSpaceMode
    {
        Main = 0, // 主工作区
        Single, // 独立工作区
    }
}
