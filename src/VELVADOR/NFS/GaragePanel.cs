using System;
using TorviMex.Racing;
using UnityEngine;
using WelbeVel.Events;
using WelbeVel.UI;

namespace VELVADOR.NFS
{
    /// <summary>
    /// The garage's car chooser: a selection over all cars. Each change raises a
    /// SelectionValueEvent with the car in its first parameter, and an unlocked car becomes the
    /// car the next race uses. SelectionID must not be 0, which would move every selection.
    /// </summary>
    public class GaragePanel : BaseSelection
    {
        public RaceGameDatabase Database;

        private CarConfig[] cars;

        /// <summary>
        /// The car the garage shows, which may be locked.
        /// </summary>
        public CarConfig CurrentCar { get; private set; }

        private void Awake()
        {
            if (Database == null)
            {
                Database = Resources.Load("RaceGameDatabase") as RaceGameDatabase;
            }
        }

        /// <summary>
        /// Runs after the menu has loaded the cars' progress in its Awake, then moves the
        /// selection onto the race's car, which also shows it.
        /// </summary>
        private void Start()
        {
            this.cars = Database.Cars.AllCars();
            SetMin(0);
            SetMax(this.cars.Length);

            int index = Math.Max(0, Array.IndexOf(this.cars, Database.RaceInformation.CurrentCarConfig));

            SelectionEvent evt = new SelectionEvent();
            evt.ID = SelectionID;
            evt.Direction = UISelection.Next;
            evt.Steps = index - CurrentValue;

            EventSystem.Instance.Raise(evt);
        }

        protected override void OnUpdateSelection()
        {
            CurrentCar = this.cars[CurrentValue];

            if (CurrentCar.GetUnlocked())
            {
                Database.RaceInformation.SetCarConfig(CurrentCar);
                // Stores the choice at once, so it holds even when the game is not quit from the
                // menu.
                Database.Cars.Save();
            }
        }

        protected override void RaiseNewValueEvent()
        {
            MetaData car = new MetaData();
            car.ObjectType = CurrentCar;

            SelectionValueEvent evt = new SelectionValueEvent();
            evt.ID = SelectionID;
            evt.NewValue = CurrentValue;
            evt.Parameters = new MetaData[] { car };

            EventSystem.Instance.Raise(evt);
        }
    }
}
