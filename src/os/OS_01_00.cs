/*
 * Handles the grid and toolbar events of a service-order form whose items live in
 * dts4.pedido_item. grid31_CellValidating checks each edited cell before it commits, copies the
 * new value into the current pedido_item row through pedido_itemBindingSource, and saves through
 * atualiza_pedido_banco_dados. For quantity edits on items whose stock was already moved, it also
 * checks colEstoque and passes the difference to UpdateQuantidade. btn_finalizar_os_Click saves
 * and validates, then on confirmation either creates the final orders with CriaPedidosFinal or
 * updates the ones already created, numbers and assigns the items, adjusts stock and sends all
 * changes as one list of SQL statements. Order numbers pass between these steps in the pedido_nfe
 * and pedido_nfs fields, and pedido_final_gerado chooses between creating and updating.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using os.Resources;

namespace os
{
    public partial class OS_01_00 : Meus_Controles.Form_pai2
    {
        /// <summary>
        /// Runs before an edited grid31 cell commits. It picks its action by the column's Name,
        /// writes the edited value into the bound pedido_item row, and saves the order. Setting
        /// e.Cancel keeps the user in the cell with the edit refused. Columns not listed in the
        /// switch pass through untouched.
        /// </summary>
        private void grid31_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
        {
            try
            {


                // Set by every branch that saved something. Only then is the binding position
                // restored below, so validation of unlisted columns leaves the position alone.
                bool pedidos = false;

                // The position is read before any save or reload call runs, so the grid can be put
                // back on the row that was being edited once those calls return.
                int atual = pedido_itemBindingSource.Position;
               
                    

                    // The switch uses the column's Name. A renamed column would fall to default
                    // and its edits would never be saved here.
                    switch (grid31.Columns[e.ColumnIndex].Name)
                    {
                        case "colProduto":
                            // A changed product value is stored as text in the "produto" field and
                            // the order is saved straight away.
                            if (grid31.Rows[grid31.CurrentRow.Index].Cells["colProduto"].Value !=
                                    grid31.Rows[grid31.CurrentRow.Index].Cells["colProduto"].EditedFormattedValue)
                            {
                                ((DataRowView)pedido_itemBindingSource.Current)["produto"] = grid31.Rows[grid31.CurrentRow.Index].Cells["colProduto"].EditedFormattedValue.ToString();
                                atualiza_pedido_banco_dados();
                                pedidos = true;
                            }
                            break;
                        case "colQtde":
                            // Quantities are compared as numbers, so "2" and "2,00" count as equal
                            // and nothing is written back. An empty or non-numeric entry throws
                            // here, and the outer catch cancels the edit and reports it.
                            if (System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].Value) !=
                                    System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].EditedFormattedValue))
                            {
                                
                                // Only items already flagged atualizou_estoque get the stock check
                                // and stock adjustment. The else branch below just stores the new
                                // quantity and saves.
                                if (System.Convert.ToBoolean(grid31.CurrentRow.Cells["atualizou_estoque"].Value))
                                {
                                    // The stock movement is the difference between the new and old
                                    // quantities. For example, old 2 and new 5 give 3, and new 1
                                    // with old 4 gives -3. The value goes to UpdateQuantidade
                                    // together with "-".
                                    var qqtd = (System.Convert.ToDecimal(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].EditedFormattedValue) -
                                        System.Convert.ToDecimal(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].Value));

                                    // This branch runs when autoriza_estoque_zero is true. Like
                                    // the other branch, it compares the new quantity against
                                    // colEstoque plus the quantity this item already holds.
                                    if (autoriza_estoque_zero == true)
                                    {
                                        // The item's own current quantity is added back before
                                        // comparing, because it is already taken out of stock.
                                        // With colEstoque 4 and a current quantity of 2, a new
                                        // value of 7 exceeds 6 and is rejected, while 6 is
                                        // accepted.
                                        if (System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].EditedFormattedValue) >
                                            System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colEstoque"].Value) + System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].Value))
                                        {
                                            // The throw jumps to the outer catch, which sets
                                            // Cancel again and shows the message with the
                                            // low-stock text appended.
                                            e.Cancel = true;
                                            throw new System.Exception("Saldo no estoque insuficiente! Favor verificar");
                                        }
                                        else
                                        {

                                            ((DataRowView)pedido_itemBindingSource.Current)["quantidade"] = grid31.CurrentRow.Cells["colQtde"].EditedFormattedValue.ToString();
                                            // After the quantity is stored, stock is adjusted by
                                            // the difference. The order is saved and the whole
                                            // order is reloaded through RecarregaTodoPedido before
                                            // the position is restored below.
                                            UpdateQuantidade(qqtd, Empresa, grid31.CurrentRow.Cells["codigo"].Value.ToString(), "-");
                                            atualiza_pedido_banco_dados();
                                            RecarregaTodoPedido();
                                            pedidos = true;
                                        }
                                    }
                                    else
                                    {

                                        // This is the same test as the other branch with the
                                        // operands swapped: colEstoque plus the held quantity must
                                        // not be less than the new quantity.
                                        if (System.Convert.ToDouble(grid31.CurrentRow.Cells["colEstoque"].Value) + System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].Value)
                                            <
                                            System.Convert.ToDouble(grid31.Rows[grid31.CurrentRow.Index].Cells["colQtde"].EditedFormattedValue)
                                            )
                                        {
                                            
                                                // The old quantity is kept so it can be written back
                                                // into the cell. The edit is then cancelled and a
                                                // warning is shown instead of an exception, so the
                                                // outer catch's message does not appear here.
                                                Decimal saldo = Convert.ToDecimal(grid31.CurrentRow.Cells["colQtde"].Value);
                                                grid31.EndEdit();
                                                grid31.CurrentRow.Cells["colQtde"].Value = saldo;
                                                grid31.EndEdit();
                                                e.Cancel = true;
                                                System.Windows.Forms.MessageBox.Show("Produto sem estoque !!!", "ATENÇÃO !!!",
                                                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                                            
                                        }
                                        else
                                        {
                                            ((DataRowView)pedido_itemBindingSource.Current)["quantidade"] = grid31.CurrentRow.Cells["colQtde"].EditedFormattedValue.ToString();
                                            // Stock is adjusted by the difference computed above,
                                            // and the order is saved. Unlike the other branch,
                                            // this one does not reload the order.
                                            UpdateQuantidade(qqtd, Empresa, grid31.CurrentRow.Cells["colCodigo"].Value.ToString(), "-");
                                            atualiza_pedido_banco_dados();
                                            pedidos = true;
                                        }

                                    }

                                }
                                else
                                {
                                    
                                        ((DataRowView)pedido_itemBindingSource.Current)["quantidade"] = grid31.CurrentRow.Cells["colQtde"].EditedFormattedValue.ToString();
                                        atualiza_pedido_banco_dados();
                                        pedidos = true;
                                   
                                }

                            }
                            break;
                        case "colUnitario":

                            // When the unit price changes, the order is saved and the product
                            // total is summed again with soma_total_produtos.
                            if (grid31.Rows[grid31.CurrentRow.Index].Cells["colUnitario"].Value !=
                                    grid31.Rows[grid31.CurrentRow.Index].Cells["colUnitario"].EditedFormattedValue)
                            {
                                ((DataRowView)pedido_itemBindingSource.Current)["unitario"] = grid31.Rows[grid31.CurrentRow.Index].Cells["colUnitario"].EditedFormattedValue.ToString();
                                atualiza_pedido_banco_dados();
                                soma_total_produtos();
                                pedidos = true;

                            }
                            break;
                        // For status, the edit is only ended and the order saved. No value is
                        // copied into the bound row here.
                        case "status":
                            grid31.EndEdit();
                            atualiza_pedido_banco_dados();
                            pedidos = true;
                            break;
                        // For cfo, the edit is ended first, then the edited text is copied into
                        // the row's "cfo" field and the order is saved.
                        case "cfo":
                            grid31.EndEdit();
                            ((DataRowView)pedido_itemBindingSource.Current)["cfo"] = grid31.Rows[grid31.CurrentRow.Index].Cells["cfo"].EditedFormattedValue.ToString();
                            atualiza_pedido_banco_dados();
                            pedidos = true;
                            break;
                        default:
                            break;
                    }


                 

                if (pedidos)
                    {

                        try
                        {
                            // The try swallows a failure to restore the position, so a save or
                            // reload that changed the row list does not end up in the outer catch.
                            pedido_itemBindingSource.Position = atual;
                        }
                        catch
                        {

                        }

                    }


              

            }
            catch (System.Exception erro)
            {
                // Any error in validation lands here. This includes conversion errors and the
                // low-stock exception thrown above. The edit is cancelled, so the value is not
                // committed, and the user sees a message box; the exception is not rethrown.
                e.Cancel = true;
                // The message begins with the stock text whatever the cause, followed by the
                // exception's own message.
                System.Windows.Forms.MessageBox.Show("Problemas o estoque !!!\n\n" + erro.Message,
                  "ERRO !!!", System.Windows.Forms.MessageBoxButtons.OK,
                  System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Starts a new service order. It hides the products tab, runs Novo, opens the client
        /// search, unlocks the fields, and disables finalize and reverse until the order exists,
        /// then moves focus to the technician combo.
        /// </summary>
        private void tbrNovo_Click(object sender, EventArgs e)
        {
            
            tabPedido.TabPages.Remove(tabProdutos);

            Novo();
            btn_localizarcliente_Click(new object(), new EventArgs());
            desbloqueia_campos(true);
            tbrFinalizar.Enabled = false;
            tbrEstornar.Enabled = false;
            cbTecnico.Focus();
        }

        /// <summary>
        /// Saves the order through Salvar with true. The finalize handler calls the same method
        /// with false.
        /// </summary>
        private void tbrSalvar_Click(object sender, EventArgs e)
        {

            Salvar(true);
        }

        private void tbrImprimir_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Finalizes the service order. It saves first, checks the items, seller and technical
        /// report, and asks for confirmation. It then creates or updates the final orders, assigns
        /// items to them, moves stock and writes every table in one batch. Any exception, including
        /// the validation messages thrown inside, ends in the catch at the bottom with nothing
        /// written by that batch.
        /// </summary>
        private void btn_finalizar_os_Click(object sender, EventArgs e)
        {
            try
            {
                // Ending the edit first commits any value still in a grid cell, so the checks and
                // totals below see it.
                grid31.EndEdit();
                Int32 numero_pedido = 0;
                Int32 numero_pedido_nfs = 0;
                System.Text.StringBuilder sResultado = new StringBuilder();
                Boolean nfe_foi_cancelada = false;

                decimal total_produto_pedido = 0;

                // When Salvar returns false, nothing else happens in this handler.
                if (Salvar(false) == true)
                {

                    // An order with no item rows at all is refused before anything else is
                    // checked.
                    if(dts4.pedido_item.Rows.Count == 0)
                        throw new System.Exception("O pedido não possui itens. Favor verificar!!!");

                    for (int i = 0; i < dts4.pedido_item.Rows.Count; i++)
                    {
                        // Deleted rows are still counted in Rows, and reading a field from one
                        // throws, so they are skipped as in the loops below.
                        if (dts4.pedido_item.Rows[i].RowState != DataRowState.Deleted && System.Convert.ToDouble(dts4.pedido_item.Rows[i]["quantidade"]) <= 0)
                        {
                            throw new System.Exception("Produto com a quantidade zerada. Favor verificar!!!");
                        }
                    }
                    

                        // A seller must be chosen. Its text is later split on '-' to get the
                        // seller number.
                        if (this.combo_vendedor.SelectedIndex < 0)
                            throw new System.Exception("Escolha o vendedor!");

                    if (txtLaudo.Text.Trim().Length == 0)
                        throw new System.Exception("Digite o laudo técnico!");


                    

                    // Everything below runs only if the user answers Yes. Answering No leaves the
                    // order saved but not finalized.
                    if (MessageBox.Show("Deseja realmente finalizar esta Ordem de Serviço?", "ATENÇÃO !!", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {

                        Mestre.classes.sql_padrao1 objSQL = new Mestre.classes.sql_padrao1();
                        // insere pedidos
                        if (!pedido_final_gerado)
                        {
                            int novoPedido = 0;

                            // With ckSeparar checked, items with tipo_produto 3 go to their own
                            // order, created with 3, and all other items go to an order created
                            // with 1. Each order is created only if it would have items.
                            if (ckSeparar.Checked == true)
                            {
                                DataRow[] rss = dts4.pedido_item.Select("tipo_produto <> 3");


                                if (rss.Length > 0)
                                {
                                    novoPedido = CriaPedidosFinal(1);
                                    numero_pedido = novoPedido;
                                    this.pedido_nfe = novoPedido;
                                }

                                rss = dts4.pedido_item.Select("tipo_produto = 3");

                                if (rss.Length > 0)
                                {
                                    novoPedido = CriaPedidosFinal(3);
                                    numero_pedido_nfs = novoPedido;
                                    this.pedido_nfs = novoPedido;
                                }
                            }
                            else
                            {
                                // Without separation, a single order is created and its number is
                                // stored in both pedido_nfe and pedido_nfs, so every item is
                                // assigned to it below.
                                novoPedido = CriaPedidosFinal(1);
                                numero_pedido = novoPedido;
                                this.pedido_nfe = novoPedido;
                                this.pedido_nfs = novoPedido;
                            }

                            ((DataRowView)ordem_servicoBindingSource.Current)["situacao"] = 4;

                            // remove os pedidos que não foram gerados
                            // Backwards, because deleting an added row removes it from Rows.
                            for (int i = dts4.pedido.Rows.Count - 1; i >= 0; i--)
                            {

                                // Order rows numbered below zero are deleted before saving. Only
                                // orders with real numbers reach UpdatePedido.
                                if (System.Convert.ToInt32(dts4.pedido.Rows[i]["pedido"]) < 0)
                                    dts4.pedido.Rows[i].Delete();

                            }


                            // Services and other items are numbered in two separate sequences
                            // starting at 1. For example, product, service, product get 1, 1, 2.
                            int nProduto = 1;
                            int nServico = 1;


                            for (int i = 0; i < dts4.pedido_item.Rows.Count; i++)
                            {

                                if (!(dts4.pedido_item.Rows[i].RowState == DataRowState.Deleted
                                    || dts4.pedido_item.Rows[i].RowState == DataRowState.Detached))
                                {
                                    if (Convert.ToInt32(dts4.pedido_item.Rows[i]["tipo_produto"]) == 3)
                                    {
                                        dts4.pedido_item.Rows[i]["item"] = nServico;
                                        nServico++;
                                    }
                                    else
                                    {
                                        dts4.pedido_item.Rows[i]["item"] = nProduto;
                                        nProduto++;
                                    }


                                    // Each item is assigned to pedido_nfs if it is a service and
                                    // to pedido_nfe otherwise. When both fields hold the same
                                    // number, all items share one order.
                                    dts4.pedido_item.Rows[i]["pedido"] = dts4.pedido_item.Rows[i]["tipo_produto"].ToString() == "3" ? pedido_nfs : pedido_nfe; ;
                                    dts4.pedido_item.Rows[i]["uso"] = 1;
                                    // Adds up quantity times unit price over the live items, for
                                    // example 2 × 10 plus 1 × 5 gives 25.
                                    total_produto_pedido = total_produto_pedido + (Convert.ToDecimal(dts4.pedido_item.Rows[i]["quantidade"]) * Convert.ToDecimal(dts4.pedido_item.Rows[i]["unitario"]));
                                }
                            }

                        }
                        else
                        {
                            // On a later finalization, the existing order rows and their items are
                            // looked up by number. An empty array means that order was never
                            // created.
                            DataRow[] rNfe = dts4.pedido.Select("pedido = " + pedido_nfe.ToString());
                            DataRow[] rNfs = dts4.pedido.Select("pedido = " + pedido_nfs.ToString());

                            DataRow[] ipNFE = dts4.pedido_item.Select("pedido = " + pedido_nfe.ToString());
                            DataRow[] ipNFS = dts4.pedido_item.Select("pedido = " + pedido_nfs.ToString());

                            // These totals come from the items' stored "total" column, not from
                            // quantity times unit price.
                            double pedidoNFE = 0;
                            double pedidoNFS = 0;

                            // Calcula o valor do total do Pedido
                            for (int p = 0; p < ipNFE.Length; p++)
                            {
                                pedidoNFE += Convert.ToDouble(ipNFE[p]["total"]);
                            }

                            for (int p = 0; p < ipNFS.Length; p++)
                            {
                                pedidoNFS += Convert.ToDouble(ipNFS[p]["total"]);
                            }

                            // The seller number is the text before the first '-', so "12-Name"
                            // gives 12. A non-numeric prefix throws at the conversion below.
                            string[] vendedor = combo_vendedor.Text.Split('-');

                            // A cancelled product invoice does not stop finalization. It only sets
                            // nfe_foi_cancelada, which later skips the stock movement.
                            if (!nfe_cancelada)
                            {
                                if (rNfe.Length > 0)
                                {
                                    // Only an order whose situacao is still false is stamped with
                                    // the current date and time, client, seller and total and
                                    // marked situacao true. An order already closed is left as it
                                    // is.
                                    if (Convert.ToBoolean(rNfe[0]["situacao"]) == false)
                                    {
                                        rNfe[0]["emissao"] = DateTime.Now;
                                        rNfe[0]["entrega"] = DateTime.Now;
                                        rNfe[0]["hora"] = DateTime.Now.ToString("HH:mm:ss");

                                        rNfe[0]["em_uso"] = false;
                                        rNfe[0]["situacao"] = true;
                                        rNfe[0]["lancamento"] = DateTime.Now;
                                        rNfe[0]["atualizou_estoque"] = true;
                                        rNfe[0]["cliente_id"] = cliente_id;
                                        rNfe[0]["vendedor"] = Convert.ToInt32(vendedor[0]);
                                        rNfe[0]["total_pedido"] = Convert.ToDouble(pedidoNFE);
                                    }
                                }
                            }
                            else
                            {
                                // This flag, not nfe_cancelada, is what the stock loop below
                                // checks.
                                nfe_foi_cancelada = true;
                            }


                            if (!nfs_cancelada)
                            {
                                if (rNfs.Length > 0)
                                {
                                    // The service order is stamped the same way as the product
                                    // order.
                                    if (Convert.ToBoolean(rNfs[0]["situacao"]) == false)
                                    {
                                        rNfs[0]["emissao"] = DateTime.Now;
                                        rNfs[0]["entrega"] = DateTime.Now;
                                        rNfs[0]["hora"] = DateTime.Now.ToString("HH:mm:ss");

                                        rNfs[0]["em_uso"] = false;
                                        rNfs[0]["situacao"] = true;
                                        rNfs[0]["lancamento"] = DateTime.Now;
                                        rNfs[0]["atualizou_estoque"] = true;
                                        rNfs[0]["cliente_id"] = cliente_id;
                                        rNfs[0]["vendedor"] = Convert.ToInt32(vendedor[0]);
                                        rNfs[0]["total_pedido"] = Convert.ToDouble(pedidoNFS);
                                    }
                                }
                            }
                            else
                            {
                                sResultado.Append("- A nota fiscal de serviços foi cancelada/inutilizado.");
                                // Unlike the product case, a cancelled service invoice stops
                                // finalization. The throw goes to the outer catch before anything
                                // is saved.
                                throw new System.Exception("A nota fiscal de serviços foi cancelada/inutilizado.");
                            }

                            if (ckSeparar.Checked == true)
                            {
                                Int32 Novopedido = 0;
                                DataRow[] rss = dts4.pedido_item.Select("tipo_produto <> 3");

                                DataRow[] rsss = dts4.pedido_item.Select("tipo_produto = 3");

                                // In separated mode, an order is created only for a kind that has
                                // items but no order yet, for example services added after the
                                // first finalization.
                                if (rNfe.Length == 0)
                                {
                                    if (rss.Length > 0)
                                    {
                                        // This value is replaced on the next line by the number
                                        // CriaPedidosFinal returns.
                                        Novopedido = PegaUltimoPedido();

                                        Novopedido = CriaPedidosFinal(1);
                                        this.pedido_nfe = Novopedido;
                                        numero_pedido = Novopedido;
                                    }
                                }

                                if (rNfs.Length == 0)
                                {
                                    if (rsss.Length > 0)
                                    {
                                        Novopedido = PegaUltimoPedido();

                                        Novopedido = CriaPedidosFinal(3);
                                        this.pedido_nfs = Novopedido;
                                        numero_pedido_nfs = Novopedido;
                                    }
                                }

                                int nProduto = 1;
                                int nServico = 1;
                                // Numbering and assignment repeat here as on the first
                                // finalization, so items added since then get numbers and an
                                // order.
                                for (int i = 0; i < dts4.pedido_item.Rows.Count; i++)
                                {
                                    if (!(dts4.pedido_item.Rows[i].RowState == DataRowState.Deleted
                                        || dts4.pedido_item.Rows[i].RowState == DataRowState.Detached))
                                    {
                                        if (Convert.ToInt32(dts4.pedido_item.Rows[i]["tipo_produto"]) == 3)
                                        {
                                            dts4.pedido_item.Rows[i]["item"] = nServico;
                                            nServico++;
                                        }
                                        else
                                        {
                                            dts4.pedido_item.Rows[i]["item"] = nProduto;
                                            nProduto++;
                                        }


                                        dts4.pedido_item.Rows[i]["pedido"] = dts4.pedido_item.Rows[i]["tipo_produto"].ToString() == "3" ? pedido_nfs : pedido_nfe;
                                        dts4.pedido_item.Rows[i]["uso"] = 1;

                                        total_produto_pedido = total_produto_pedido + (Convert.ToDecimal(dts4.pedido_item.Rows[i]["quantidade"]) * Convert.ToDecimal(dts4.pedido_item.Rows[i]["unitario"]));

                                    }
                                }
                            }
                            else
                            {


                                // Without separation, all live items get one sequence from 1 and
                                // are assigned to pedido_nfe.
                                int nServico = 1;
                                for (int i = 0; i < dts4.pedido_item.Rows.Count; i++)
                                {
                                    if (!(dts4.pedido_item.Rows[i].RowState == DataRowState.Deleted
                                        || dts4.pedido_item.Rows[i].RowState == DataRowState.Detached))
                                    {

                                        dts4.pedido_item.Rows[i]["item"] = nServico;
                                        dts4.pedido_item.Rows[i]["pedido"] = this.pedido_nfe;
                                        dts4.pedido_item.Rows[i]["uso"] = 1;
                                        nServico++;


                                    }
                                }



                            }


                            // The service order status is set to 4 only when neither invoice is
                            // cancelled.
                            if (!nfe_cancelada && !nfs_cancelada)
                                ((DataRowView)ordem_servicoBindingSource.Current)["situacao"] = 4;

                        }
                        // Stock moves only when the product invoice was not found cancelled in
                        // this run.
                        if (!nfe_foi_cancelada)
                        {
                            for (int i = 0; i < dts4.pedido_item.Rows.Count; i++)
                            {

                                if (!(dts4.pedido_item.Rows[i].RowState == DataRowState.Deleted
                                    || dts4.pedido_item.Rows[i].RowState == DataRowState.Detached))
                                {
                                    // Only items with centro_custo 99 that have not moved stock
                                    // yet are subtracted. Setting atualizou_estoque right after
                                    // keeps a later finalization from subtracting them twice.
                                    if (Convert.ToInt32(dts4.pedido_item.Rows[i]["centro_custo"]) == 99 && Convert.ToBoolean(dts4.pedido_item.Rows[i]["atualizou_estoque"]) == false)
                                    {
                                        UpdateQuantidade(Convert.ToDecimal(dts4.pedido_item.Rows[i]["quantidade"]), Empresa, dts4.pedido_item.Rows[i]["codigo"].ToString(), "-");
                                        dts4.pedido_item.Rows[i]["atualizou_estoque"] = true;
                                    }
                                }


                            }
                        }




                        // Order totals are recomputed from the items as they are now. When
                        // pedido_nfe equals pedido_nfs, both selections hold the same rows and the
                        // same order row gets the same total twice.
                        DataRow[] re = dts4.pedido_item.Select("pedido = " + pedido_nfe);
                        DataRow[] rs = dts4.pedido_item.Select("pedido = " + pedido_nfs);

                        DataRow[] rownfe = dts4.pedido.Select("pedido = " + pedido_nfe.ToString());
                        DataRow[] rownfs = dts4.pedido.Select("pedido = " + pedido_nfs);


                        // Calcula o valor do total do Pedido
                        double pedidoNFEs = 0;
                        double pedidoNFSs = 0;

                        for (int p = 0; p < re.Length; p++)
                        {
                            pedidoNFEs += Convert.ToDouble(re[p]["total"]);
                        }

                        for (int p = 0; p < rs.Length; p++)
                        {
                            pedidoNFSs += Convert.ToDouble(rs[p]["total"]);
                        }

                        if (rownfe.Length > 0)
                        {
                            rownfe[0]["total_pedido"] = Convert.ToDouble(pedidoNFEs);
                        }

                        if (rownfs.Length > 0)
                        {
                            rownfs[0]["total_pedido"] = Convert.ToDouble(pedidoNFSs);
                        }

                        // Ending edit on every binding source pushes pending field changes into
                        // the tables before the SQL is built from them.
                        pedidoBindingSource.EndEdit();
                        ordem_servicoBindingSource.EndEdit();
                        pedido_itemBindingSource.EndEdit();
                        caixa_movimentoBindingSource.EndEdit();


                        // The statements are collected in this order: service order, orders, order
                        // items, cash movements. They are sent together in one RetornaUpdate call.
                        List<string> sql = new List<string>();
                        sql.AddRange(updateOS(dts3.ordem_servico));
                        sql.AddRange(sqlPadrao_.UpdatePedido(dts4.pedido));
                        sql.AddRange(sqlPadrao_.UpdatePedido_item(dts4.pedido_item));
                        sql.AddRange(sqlPadrao_.UpdateCaixaMovimento(dts1.caixa_movimento));

                        Int64 result = Consulta.RetornaUpdate(sql);

                        // The success message names each generated order number only when it is
                        // greater than 0.
                        if(string.IsNullOrEmpty(sResultado.ToString().Trim()))
                            MessageBox.Show("Ordem de Serviço finalizada com sucesso!" + (numero_pedido > 0 ? "\n\nPara os produtos foi gerado o pedido " + numero_pedido.ToString() + "." : "") + (numero_pedido_nfs > 0 ? "\nPara o serviço foi gerado o pedido " + numero_pedido_nfs.ToString() + "." : ""), "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show("A Ordem de Serviço não pode ser finalizada, pois: \n\n" + sResultado.ToString(), "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // The else covers only the message above, so this line runs after
                            // either message. It reloads the service order by simulating Enter in
                            // the order-number box.
                            txt_numeroOS_PreviewKeyDown(new object(), new PreviewKeyDownEventArgs(Keys.Enter));
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Validation messages thrown above arrive here too, shown after the generic
                // heading.
                MessageBox.Show("Problemas ao atualizar dados na finalização da O.S !!!\n\n" + ex.Message,
                    "ERRO !!!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {

            }
        }
    }
}
