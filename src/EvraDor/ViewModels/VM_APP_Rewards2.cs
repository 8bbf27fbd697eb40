/*
 * Holds a reward collection and a selection; the collection starts empty, so the constructor's
 * FirstOrDefault leaves selectedReward null.
 */
using EvraDor.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace EvraDor.ViewModels
{
    public class VM_APP_Rewards2
    {
        public VM_APP_Rewards2()
        {
            Rewards = new ObservableCollection<VM_Reward>();
            selectedReward = Rewards.FirstOrDefault();
        }


        public ObservableCollection<VM_Reward> Rewards { get; set; }
        public VM_Reward selectedReward { get; set; }
    }
}
