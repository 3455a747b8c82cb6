/*
 * Ownership group codes where 0 means none and is the default; values jump from 2 to 10.
 */
namespace Proto.GameModel
{
    public enum OwnerGroup
    {
        无 = 0,
        新手 = 1,
        VIP = 2,
        初始 = 10,
        交互 = 11,
    }
} 
